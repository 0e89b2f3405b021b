/*
 * Lets Java code call sendToUnity, which logs and forwards each JSON message to AdsManagerInfo.
 */
using UnityEngine;

public class ExActivityListener : AndroidJavaProxy
{
    public ExActivityListener() : base("com.quaterel.kdjjw.ExActivityListener")
    {

    }

    public void sendToUnity(string ss)
    {
        Debug.Log("==============" + ss);
        AdsManagerInfo.Instance.ReceiveJavaMessage(ss);
    }
}
