using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tells the result of a rewarded video watched in the store; opened through the PopupManager so
/// its close button can close it.
/// </summary>
public class VideoResultPopup : Popup
{
    public GameObject m_successContent;
    public GameObject m_failedContent;
    public Text m_amountText;

    public void InitializeSuccessWithAmount(int amount)
    {
        m_amountText.text = amount.ToString();
        Show(true);
    }

    public void InitializeFailed()
    {
        Show(false);
    }

    private void Show(bool success)
    {
        m_successContent.SetActive(success);
        m_failedContent.SetActive(!success);
        FindObjectOfType<PopupManager>().OpenPopup(this);
    }
}
