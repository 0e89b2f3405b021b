/*
 * Toggles the free-spin notification object and opens the SpinnerPage singleton. It passes an
 * empty callback to AdsManagerInfo's AddInsertScreenAds first.
 */
using UnityEngine;

public class SpinnerOpenButton : MonoBehaviour 
{
    public GameObject m_freeSpinNotification;

    public void SetNotificationEnabled(bool enabled) 
    {
		m_freeSpinNotification.SetActive(enabled);
	}

	public void OpenSpinnerPage()
	{
		Debug.LogFormat("打开转盘界面-------------");
		AdsManagerInfo.Instance.AddInsertScreenAds(() => {
		}, "1");
		// The page opens straight away, without waiting for the ad call's callback, which is
		// empty.
		SingletonBehaviour<SpinnerPage>.Instance.Open();
	}
}
