/*
 * Bridges Unity to an Android native layer for ads and payment. Awake registers the instance,
 * starts a server request whose JSON reply sets global switches on Const, hands the current
 * activity an ExActivityListener, and sends a one-time init command. Every request serializes a
 * small cmd dictionary to JSON and calls the activity's receiveUnityMessage. Replies come back
 * through ExActivityListener into ReceiveJavaMessage, which runs the stored success or fail
 * callback and clears it. Only one success callback is held at a time, so each new request
 * replaces the pending one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

using Newtonsoft.Json;
using UnityEngine.Networking;

public class AdsManagerInfo : MonoBehaviour
{
    private static AdsManagerInfo managerInfo;

    /// <summary>
    /// Assigned in Awake; if several instances awake, the last one wins.
    /// </summary>
    public static AdsManagerInfo Instance { get; set; }

    /// <summary>
    /// Holds at most one pending action: requests assign it with =, and ReceiveVideoReward clears
    /// it after running it.
    /// </summary>
    private event Action onRewardedSuccessful;

    private event Action onRewardedFail;

    AndroidJavaClass jc;
    /// <summary>
    /// The current Android activity; sendToNative calls it, so it must be set in Awake (isOpen
    /// true) before any request.
    /// </summary>
    AndroidJavaObject jo;

    private bool hasInit = false;
    /// <summary>
    /// Gate for native traffic: each request method returns before sending anything when this is
    /// false.
    /// </summary>
    bool isOpen = true;

    private void Awake()
    {

        Instance = this;
        Debug.unityLogger.logEnabled = true;
        DontDestroyOnLoad(this.gameObject);
        // The coroutine yields on the web request before any reply arrives, so checkInit below
        // sends the exit field from Const.forceToExit's value at this moment, not the server's.
        StartCoroutine("RequestServer");
        if (isOpen)
        {

            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("setListener", new ExActivityListener());

            checkInit();
        }

    }

    public IEnumerator RequestServer()
    {

        WWWForm newForm = new WWWForm();
        newForm.AddField("gameid", Const.GAME_ID);
        newForm.AddField("platid", Const.PLAT_ID);
        newForm.AddField("versionnumber", Const.VERSION_CODE);
        // Posts the game, platform and version ids as form fields; the coroutine resumes when the
        // response or an error is in.
        WWW www = new WWW(Const.SERVER_URL, newForm);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            string response = www.text;
            Debug.Log("===================" + response);
            // The body is a JSON string literal that wraps JSON, so it is decoded twice: first to
            // a plain string, then parsed into a JsonData tree.
            string result_message = (string)JsonConvert.DeserializeObject(response);

            JsonData result = JsonMapper.ToObject(result_message);
            if (result.ContainsKey("status"))
            {
                string status = (string)result["status"];
                // Status arrives as a string such as "1"; a non-numeric value makes Convert throw,
                // which ends the coroutine with no switches set.
                int openStatus = Convert.ToInt32(status);

                // Only status 1 turns ads on and reads the per-key entries; any other value leaves
                // the Const defaults in place.
                if (openStatus == 1)
                {
                    Const.adShow = true;
                    if (result.ContainsKey("data"))
                    {
                        JsonData data = JsonMapper.ToObject(result["data"].ToJson()); ;
                        if (data.ContainsKey("1002"))
                        {
                            // Each entry is an object with a string status, where 1 means on.
                            string statusStr = (string)data["1002"]["status"];
                            Const.permanent_banner = (Convert.ToInt32(statusStr) == 1);
                        }

                        if (data.ContainsKey("1011"))
                        {
                            string statusStr = (string)data["1011"]["status"];

                            if (Convert.ToInt32(statusStr) == 1)
                            {
                                Const.forceToExit = true;
                            }
                            else
                            {
                                Const.forceToExit = false;
                            }
                        }

                        if (data.ContainsKey("1014"))
                        {
                            string statusStr = (string)data["1014"]["status"];
                            Debug.Log("statusStr ========" + statusStr);

                            // Both this entry and the 1006 entry write table_screen_rate; when
                            // both are present, the 1006 value, read later, is the one kept.
                            string rateStr = (string)data["1014"]["rate"];
                            Const.table_screen_rate = Convert.ToInt32(rateStr);
                            Debug.Log("table_screen_rate ============" + Const.table_screen_rate);
                            // autoVedio lets PlayAdsVideo send videos for names other than "1" by
                            // a random roll.
                            if (Convert.ToInt32(statusStr) == 1)
                            {
                                Debug.Log("statusStr ========" + statusStr);
                                Const.autoVedio = true;
                            }
                            else
                            {
                                Const.autoVedio = false;
                            }
                        }
                        if (data.ContainsKey("1006"))
                        {
                            string statusStr = (string)data["1006"]["status"];
                            Debug.Log("statusStr2222222 ============" + statusStr);

                            if (Convert.ToInt32(statusStr) == 1)
                            {
                                Debug.Log("statusStr222222222 ============" + statusStr);

                                // Turns on the random-roll interstitial path that
                                // AddInsertScreenAds uses for the name "game".
                                Const.table_screen = true;
                            }
                            else
                            {
                                Const.table_screen = false;
                            }

                            string rateStr = (string)data["1006"]["rate"];
                            Const.table_screen_rate = Convert.ToInt32(rateStr);
                            Debug.Log("table_screen_rate ============" + Const.table_screen_rate);
                        }
                    }
                }
            }
        }
        else
        {
            Debug.Log(www.error);
        }
    }

    private void checkInit()
    {
        Debug.Log("==================================checkInit " + hasInit);
        // hasInit makes the init command one-shot even if this is called again.
        if (!hasInit)
        {
            hasInit = true;
            Dictionary<string, string> msgDic = new Dictionary<string, string>();
            msgDic.Add("cmd", Const.NATIVE_CMD_INIT_AD.ToString());
            // The native side receives the flag as the string "1" or "0".
            msgDic.Add("exit", Const.forceToExit == true ? "1" : "0");
            sendToNative(msgDic);
        }
    }

    void OnEnable()
    {

    }


    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Name "1" always sends the video request while isOpen is true. Any other name sends only when
    /// autoVedio is on and the roll falls below table_screen_rate. Otherwise nothing is sent and
    /// onSuccessful is neither stored nor called.
    /// </summary>
    public void PlayAdsVideo(Action onSuccessful, String name)
    {
        if (name.Equals("1"))
        {
            if (!isOpen)
            {
                return;
            }
            onRewardedSuccessful = onSuccessful;
            Dictionary<string, string> msgDic = new Dictionary<string, string>();
            msgDic.Add("cmd", Const.CMD_SHOW_VIEDO.ToString());
            msgDic.Add("name", name);
            sendToNative(msgDic);
        }
        else if (Const.autoVedio)
        {
            // 随机数的范围
            float roll = UnityEngine.Random.Range(0, 100);
            // Range(0, 100) here uses the integer overload, giving a whole number from 0 to 99. A
            // rate of 0 therefore never shows, 100 always does, and 50 shows about half the time.
            Debug.Log("tate =========" + roll);
            Debug.Log("Const.table_screen333333333 =========" + Const.table_screen);
            Debug.Log("==================================1111 " + roll);
            if (roll < Const.table_screen_rate)
            {
                Debug.Log("视频");
                Debug.Log("==================================22222 ");
                if (!isOpen)
                {
                    return;
                }
                onRewardedSuccessful = onSuccessful;
                Dictionary<string, string> msgDic = new Dictionary<string, string>();
                msgDic.Add("cmd", Const.CMD_SHOW_VIEDO.ToString());
                msgDic.Add("name", name);
                sendToNative(msgDic);
            }
            return;
        }
    }

    /// <summary>
    /// Uses the same success slot as videos, so a pending video callback is replaced by the payment
    /// callback and the other way round.
    /// </summary>
    public void PAY(Action onSuccessful, String id)
    {
        if (!isOpen)
        {
            return;
        }
        onRewardedSuccessful = onSuccessful;
        Dictionary<string, string> msgDic = new Dictionary<string, string>();
        msgDic.Add("cmd", Const.CMD_SHOW_PAY.ToString());
        msgDic.Add("id", id);
        sendToNative(msgDic);
    }

    /// <summary>
    /// ReceiveVideoFail runs this fail callback, but only for an interstitial that closes without
    /// the success flag.
    /// </summary>
    public void PlayAdsVideoFail(Action onFail)
    {
        if (!isOpen)
        {
            return;
        }
        onRewardedFail = onFail;
        Dictionary<string, string> msgDic = new Dictionary<string, string>();
        msgDic.Add("cmd", Const.CMD_SHOW_VIEDO_FAIL.ToString());
        sendToNative(msgDic);
    }

    /// <summary>
    /// Same gating as PlayAdsVideo but for interstitials: "1" always sends, "game" sends by roll
    /// when table_screen is on, and other names do nothing.
    /// </summary>
    public void AddInsertScreenAds(Action onSuccessful, string name)
    {
        if (name.Equals("1"))
        {
            if (!isOpen)
            {
                return;
            }
            onRewardedSuccessful = onSuccessful;
            Dictionary<string, string> msgDic = new Dictionary<string, string>();
            msgDic.Add("cmd", Const.CMD_SHOW_INTERSTITIAL.ToString());
            msgDic.Add("name", name);
            sendToNative(msgDic);
        }
        else if (name.Equals("game") && Const.table_screen)
        {
            // 随机数的范围
            float roll = UnityEngine.Random.Range(0, 100);
            Debug.Log("tate =========" + roll);
            Debug.Log("Const.table_screen =========" + Const.table_screen);
            if (roll < Const.table_screen_rate)
            {
                Debug.Log("Const.table_screen_rate1 =========" + Const.table_screen_rate);
                Debug.Log("==================================22222 ");
                if (!isOpen)
                {
                    return;
                }
                onRewardedSuccessful = onSuccessful;
                Dictionary<string, string> msgDic = new Dictionary<string, string>();
                msgDic.Add("cmd", Const.CMD_SHOW_INTERSTITIAL.ToString());
                msgDic.Add("name", name);
                sendToNative(msgDic);
            }

            Debug.Log("==================================333333333 ");
            return;
        }
    }

    public void ShowBanner(Action onSuccessful)
    {
        if (!isOpen)
        {
            return;
        }
        // Banner requests also overwrite the pending success callback; ReceiveJavaMessage handles
        // no banner reply.
        onRewardedSuccessful = onSuccessful;
        Dictionary<string, string> msgDic = new Dictionary<string, string>();
        msgDic.Add("cmd", Const.CMD_SHOW_BANNER.ToString());
        sendToNative(msgDic);
    }

    public void HideBanner(Action onSuccessful)
    {
        if (!isOpen)
        {
            return;
        }
        onRewardedSuccessful = onSuccessful;
        Dictionary<string, string> msgDic = new Dictionary<string, string>();
        msgDic.Add("cmd", Const.CMD_HIDE_BANNER.ToString());
        sendToNative(msgDic);
    }

    void sendToNative(Dictionary<string, string> dic)
    {
        // The payload is a flat JSON object of strings, e.g. {"cmd":"6","name":"1"} for a video
        // request.
        jo.Call("receiveUnityMessage", JsonConvert.SerializeObject(dic));
    }

    void ReceiveVideoReward()
    {
        if (onRewardedSuccessful != null)
        {
            onRewardedSuccessful();
        }

        // Cleared after invoking, so a repeated reply cannot grant the same reward twice.
        onRewardedSuccessful = null;
    }

    void ReceiveVideoFail()
    {
        if (onRewardedFail != null)
        {
            onRewardedFail();
        }

        onRewardedFail = null;
    }

    public void ReceiveJavaMessage(string mes)
    {
        // Expects a flat JSON object of string values; int.Parse throws on a non-numeric cmd, and
        // unknown cmd values fall through the switch with no effect.
        Dictionary<string, string> dic = JsonConvert.DeserializeObject<Dictionary<string, string>>(mes);
        if (dic == null)
        {
            Debug.Log("======================ReceiveJavaMessage erro " + mes);
            return;
        }

        string cmd;
        bool canGetCmd = dic.TryGetValue("cmd", out cmd);
        if (canGetCmd)
        {
            switch (int.Parse(cmd))
            {
                case Const.NATIVE_CMD_INIT:
                    break;
                case Const.CMD_CLOSE_VIEDO:
                    string flag;
                    dic.TryGetValue(Const.FLAG, out flag);

                    // A video close without the success flag does nothing: no fail callback runs,
                    // and the success callback stays pending.
                    if (flag == Const.FLAG_TRUE)
                    {
                        ReceiveVideoReward();
                    }
                    break;
                // An interstitial close runs the success callback on flag "1" and the fail
                // callback for any other or missing flag.
                case Const.CMD_CLOSE_INTERSTITIAL:
                    dic.TryGetValue(Const.FLAG, out flag);
                    if (flag == Const.FLAG_TRUE)
                    {
                        ReceiveVideoReward();
                    }
                    else
                    {
                        ReceiveVideoFail();
                    }
                    break;
            }
        }

        dic.Clear();
    }
}
