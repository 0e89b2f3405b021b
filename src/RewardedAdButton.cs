/*
 * Shows the coin reward for a level-end ad and runs that ad. On success it credits the coins,
 * plays the HUD collect effect, resets the skippable-ads play counter and clears the ad callbacks.
 * On failure it clears the callbacks and tells the UI. The callbacks are set just before the ad is
 * shown and cleared whenever the button is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardedAdButton : MonoBehaviour
{
	public Text m_text;
	void Start()
	{
		m_text.text = "+" + Constants.SCRewardedAdLevelEnd.ToString();
	}

	void OnEnable()
	{
		AdManager.RemoveCallbacks();
	}

	void OnSuccess()
	{
		ResourceManager.AddSC(Constants.SCRewardedAdLevelEnd);
		FindObjectOfType<IngameCurrencyHUD>().CollectSC();
		GameManager.GameplaysSinceLoadForSkippableAds = 0;

		AdManager.OnRewardedAdFinished = null;
		AdManager.OnRewardedAdFailed = null;
		SingletonBehaviour<IngameUIManager>.Instance.OnRewardedSuccess();
	}

	void OnFailed()
	{
		AdManager.RemoveCallbacks();

		SingletonBehaviour<IngameUIManager>.Instance.OnRewardedFailed();
		Debug.Log("Something went wrong when showing rewarded video.");
	}

	public void ViewAd()
	{
		AdManager.SetCallbacks(OnSuccess, OnFailed);
		AdManager.ShowRewardedAd(AdManager.AdPlacement.LevelEnd);
	}
}
