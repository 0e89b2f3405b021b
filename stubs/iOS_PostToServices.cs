// Stand-in for the iOS_PostToServices plug-in (iOS activity sheet): logs what would be posted.
using UnityEngine;

public class iOS_PostToServices
{
    public static void PostToActivity(string message, string url, Texture2D image)
    {
        Debug.Log("iOS_PostToServices: post \"" + message + "\" url=" + url + " image=" + (image != null ? image.width + "x" + image.height : "none"));
    }
}
