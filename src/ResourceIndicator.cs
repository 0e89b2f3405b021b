/*
 * Shows the coin balance in a text field, listening for balance changes only while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourceIndicator : MonoBehaviour {
	
	public Text m_text;
	
	void Start () {
		m_text.text = ResourceManager.CurrentSCAmount.ToString();
	}

    void OnEnable()
    {
        ResourceManager.OnSCAmountChanged += OnSCChanged;
        // Refreshing here picks up changes made while the indicator was disabled and not
        // listening.
        OnSCChanged();
    }
    void OnDisable()
    {
        ResourceManager.OnSCAmountChanged -= OnSCChanged;
    }

    void OnSCChanged()
    {
        m_text.text = ResourceManager.CurrentSCAmount.ToString();
    }
}
