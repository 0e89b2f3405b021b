/*
 * Opening the store requests an interstitial ad and a video ad, both with empty callbacks, then
 * opens the in-app store page and hides the main menu page if a main menu exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonOpenIAPStore : MonoBehaviour
{
	private static System.Action ac;
	private static System.Action ad;

	public void Open()
    {
		Debug.Log ("打开商店界面-------------");
		AdsManagerInfo.Instance.AddInsertScreenAds(() =>
		{
		}, "1");
		AdsManagerInfo.Instance.PlayAdsVideo(() =>
		{
		}, "game");
        InAppPurchasePage.Instance.OpenStore();
        if (MainMenu.Instance)
        {
            MainMenu.Instance.HideMainPage();
        }
    }
}
