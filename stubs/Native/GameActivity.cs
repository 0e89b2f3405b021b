// Stand-in for the game's Android activity (ad SDK and billing): answers each receiveUnityMessage command through the listener's sendToUnity, at once.
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace NativeStandIn
{
    /// <summary>
    /// Commands (cmd, as in the game's Const): 2 init ads -> {"cmd":"1"}; 6 rewarded video -> {"cmd":"8","flag":"1"} (watched);
    /// 7 interstitial -> {"cmd":"9","flag":"1"}; 10/11 banner shown/hidden (no answer); 12 payment -> {"cmd":"12","flag":"0"}
    /// (always unpaid); others are logged only.
    /// </summary>
    internal class GameActivity
    {
        internal const string ClassName = "com.unity3d.player.UnityPlayerActivity";

        AndroidJavaProxy m_listener;

        internal bool BannerVisible { get; private set; }

        internal void setListener(AndroidJavaProxy listener)
        {
            m_listener = listener;
        }

        internal void receiveUnityMessage(string message)
        {
            Dictionary<string, string> msg = JsonConvert.DeserializeObject<Dictionary<string, string>>(message);
            string cmd;
            msg.TryGetValue("cmd", out cmd);
            Debug.Log("[native] received " + message);

            switch (cmd)
            {
                case "2":
                    Answer("1", null);
                    break;
                case "6":
                    Answer("8", "1");
                    break;
                case "7":
                    Answer("9", "1");
                    break;
                case "10":
                    BannerVisible = true;
                    Debug.Log("[native] banner shown");
                    break;
                case "11":
                    BannerVisible = false;
                    Debug.Log("[native] banner hidden");
                    break;
                case "12":
                    Answer("12", "0");
                    break;
            }
        }

        void Answer(string cmd, string flag)
        {
            Dictionary<string, string> reply = new Dictionary<string, string>();
            reply.Add("cmd", cmd);
            if (flag != null)
            {
                reply.Add("flag", flag);
            }

            if (m_listener == null)
            {
                Debug.LogWarning("[native] no listener for reply cmd " + cmd);
                return;
            }
            m_listener.Invoke("sendToUnity", new object[] { JsonConvert.SerializeObject(reply) });
        }
    }
}
