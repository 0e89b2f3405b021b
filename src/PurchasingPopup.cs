/*
 * A popup with three content roots for a purchase: in progress, success and failed. Each handler
 * opens the popup and then activates only its own root, so calling them in any order leaves
 * exactly one showing.
 */
using UnityEngine;

public class PurchasingPopup : Popup
{
    public GameObject m_contentInProgress;
    public GameObject m_contentSuccess;
    public GameObject m_contentFailed;

    public void OnInitialize()
    {
        Open();

        m_contentInProgress.SetActive(true);
        m_contentSuccess.SetActive(false);
        m_contentFailed.SetActive(false);
    }

    public void OnSuccess()
    {
        Open();

        m_contentInProgress.SetActive(false);
        m_contentSuccess.SetActive(true);
        m_contentFailed.SetActive(false);
    }

    public void OnFailed()
    {
        Open();

        m_contentInProgress.SetActive(false);
        m_contentSuccess.SetActive(false);
        m_contentFailed.SetActive(true);
    }
}
