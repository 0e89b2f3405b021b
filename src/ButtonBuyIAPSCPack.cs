/*
 * At Start, fills the amount and optional bonus labels from the pack definition. Buy requests an
 * ad video, and the callback it passes grants the pack's full SC amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonBuyIAPSCPack : MonoBehaviour {
	public IAPDefinitions.IAP_ID m_iap;
	public IAPItem m_iapItem;
	public Text m_amountText;
	public Text m_bonusText;
	public Text m_priceText;

	private IAPDefinitionSCPack m_iapSCDef;
	private IAPDefinition m_iapDef;

	void Start()
	{
		m_iapSCDef = IAPDefinitions.GetSCPackDefinition(m_iap);
		m_amountText.text = m_iapSCDef.GetFullAmount().ToString();
		m_iapDef = IAPManager.GetIAPDefinition(m_iapItem);

		if (m_bonusText)
		{
			// A bonus percent of 20 is shown as "+20%".
			m_bonusText.text = '+' + m_iapSCDef.GetBonusPercent().ToString() + '%';
		}

	}

	public  void Buy()
	{
		Debug.Log ("支付购买：              " + m_iapDef);
		Debug.Log ("支付购买11111：              " + m_iapItem);
		// SC is only granted inside the callback given to PlayAdsVideo, not directly in Buy.
		AdsManagerInfo.Instance.PlayAdsVideo(() => {
			OnSuccess();
		}, "1");
	}

	void OnSuccess()
	{
		ResourceManager.AddSC(m_iapSCDef.GetFullAmount());
	}

	void OnFailed(string msg)
	{
		Debug.Log("IAP failed with reason: " + msg);
	}
}
