/*
 * One button whose content and press handler switch between use, IAP, ad and SC modes. Each Init
 * method shows only its own content object and stores its handler in PressAction, which OnPress
 * runs before the click sound. Outcomes go to the parent CharacterSelectionPage found on Start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CharacterSelectionActionButton : MonoBehaviour
{
	Action PressAction;

	public GameObject m_useContent;
	public GameObject m_buyIAPContent;
	public GameObject m_buyAdContent;
	public GameObject m_buySCContent;

	public Animation m_animator;

	public AnimationClip m_appearAnim;
	public AnimationClip m_disappearAnim;

	public Text m_IAPPriceText;
	public Text m_SCPriceText;

	CharacterSelectionPage m_characterSelection;

	public AudioClipData m_purchaseAudio;

	void Start()
	{
		m_characterSelection = GetComponentInParent<CharacterSelectionPage>();
	}

	void OnEnable()
	{
	}

	void OnDisable()
	{
	}

	bool m_hidden;

	public void Hide()
	{
		if (!m_hidden)
		{
			m_animator.Play(m_disappearAnim.name);
		}
		// m_hidden starts false, so the first Hide plays the disappear clip and the first Show
		// plays nothing.
		m_hidden = true;
	}

	public void Show()
	{
		if (m_hidden)
		{
			m_animator.Play(m_appearAnim.name);
		}
		m_hidden = false;
	}

	void SetContentState(GameObject objToShow)
	{
		m_useContent.SetActive(false);
		m_buyAdContent.SetActive(false);
		m_buyIAPContent.SetActive(false);
		m_buySCContent.SetActive(false);

		objToShow.SetActive(true);
	}

	public void OnPress()
	{
		// One of the Init methods must run first; otherwise PressAction is null and invoking it
		// throws.
		PressAction();

		SingletonBehaviour<AudioManager>.Instance.PlaySFX(SingletonBehaviour<AudioManager>.Instance.GenericUIAudioClips.ButtonClickPositive);
	}

	public void InitUse()
	{
		SetContentState(m_useContent);
		PressAction = Use;
	}

	public void InitIAP(string price)
	{
		SetContentState(m_buyIAPContent);
		m_IAPPriceText.text = price;
		PressAction = PurchaseIAP;
	}

	public void InitAd()
	{
		SetContentState(m_buyAdContent);
		PressAction = PurchaseAd;
	}

	public void InitSC()
	{
		SetContentState(m_buySCContent);
		m_SCPriceText.text = "200";
		PressAction = PurchaseSC;
	}

	void PurchaseSC()
	{
		// The cost is fixed at 200, matching the text set in InitSC. With too little SC, the store
		// opens and nothing is deducted.
		if(ResourceManager.HasEnoughSC(200))
		{
			ResourceManager.DeductSC(200);
			m_characterSelection.UnlockCharacter();
			SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_purchaseAudio);
		}
		else
		{
			SingletonBehaviour<InAppPurchasePage>.Instance.OpenStore();
		}
	}

	void PurchaseAd()
	{
		// Callbacks are registered before the ad shows. Both handlers remove them, and only
		// completion unlocks the character.
		AdManager.SetCallbacks(OnAdCompleted, OnAdFailed);
		AdManager.ShowRewardedAd(AdManager.AdPlacement.Character);
	}

	void PurchaseIAP()
	{

	}

	void Use()
	{
		m_characterSelection.UseCharacter();
	}

	void OnAdCompleted()
	{
		AdManager.RemoveCallbacks();
		m_characterSelection.UnlockCharacter();
	}

	void OnAdFailed()
	{
		AdManager.RemoveCallbacks();
	}
}
