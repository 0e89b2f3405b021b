/*
 * Shows either the price or the bought content, depending on the saved dash-purchase flag. Buy
 * logs and then goes straight to the success path, which switches the button to bought and saves
 * the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonBuyIAPDash : MonoBehaviour {
	public IAPItem m_iapItem;
	public Text m_priceText;
	public GameObject m_boughtContent;

	private Button m_btn;
	private IAPDefinition m_iapDef;

	void Start()
	{
		m_btn = GetComponent<Button>();
		m_iapDef = IAPManager.GetIAPDefinition(m_iapItem);

		if (SaveData.IsDashPurchased())
		{
			SetBoughtState(true);
		}
		else
		{
			SetBoughtState(false);
		}
	}

	void SetBoughtState(bool bought)
	{
		m_priceText.gameObject.SetActive(!bought);
		m_boughtContent.SetActive(bought);
		// A bought button can no longer be clicked, so Buy cannot run twice from the UI.
		m_btn.interactable = !bought;
	}

	public void Buy()
	{
		Debug.Log ("支付购买：              " + "DASH");
		OnSuccess();
	}

	void OnSuccess()
	{
		SetBoughtState(true);
		SaveData.SaveDashPurchased();
	}

	void OnFailed(string msg)
	{
		Debug.Log("IAP failed with reason: " + msg);
	}
}
