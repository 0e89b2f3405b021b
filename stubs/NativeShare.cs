// Stand-in for the NativeShare Android plug-in: logs what would be shared instead of opening the share sheet.
using UnityEngine;

public class NativeShare
{
    public static void Share(string body, string filePath = null, string url = null, string subject = "", string mimeType = "text/html", bool chooser = false, string chooserText = "Select sharing app")
    {
        Debug.Log("NativeShare: share \"" + body + "\" file=" + filePath + " url=" + url + " subject=" + subject + " mime=" + mimeType);
    }
}
