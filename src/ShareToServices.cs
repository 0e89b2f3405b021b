using UnityEngine;

[RequireComponent(typeof(CaptureScreenshot))]
public class ShareToServices : SingletonBehaviour<ShareToServices>
{
    CaptureScreenshot m_screenshot;
    
    public string subject;
    public string ShareMessage;
    public string url;
	public string m_gameName = "Silly Walks";

	public string m_urlIOS = "https://store.example/app/id0000000000";
	public string m_urlAndroid = "https://store.example/app/details?id=com.example.game"; 

    void Start()
    {
        m_screenshot = GetComponent<CaptureScreenshot>();
    }

    public void Share()
    {
        string shareMessage =  "我傻傻地走进去 " + m_gameName + "! #愚蠢的人";

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
			ShareIOS(shareMessage);
		}
        else
        {
#if UNITY_ANDROID && !UNITY_EDITOR
            
            NativeShare.Share(shareMessage + " " + m_urlAndroid, Application.persistentDataPath + "/Screenshot.png", string.Empty, string.Empty, "image/png", true, string.Empty);
#endif
        }
    }

	void ShareIOS(string text)
	{
		iOS_PostToServices.PostToActivity(text, m_urlIOS, m_screenshot.Screenshot);
	}

	public void TakeScreenshot()
    {
        m_screenshot.TakeScreenshot();
    }
}
