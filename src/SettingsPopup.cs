/*
 * Settings popup that switches among four content panels: the normal buttons, a restoring message,
 * and a success or failure result. RestorePurchases asks the IAPManager singleton to restore and
 * shows the restoring panel. The IAPManager events, subscribed only while the popup is enabled,
 * show a result panel and start a two-second coroutine that calls Open again to return to the
 * buttons. Open also picks the Google sign-in or sign-out button from
 * Social.localUser.authenticated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingsPopup : Popup
{
    public GameObject restorePurchasesButton;
    public GameObject signInGoogleButton;
    public GameObject signOutGoogleButton;

    [Space(20f)]
    public GameObject m_buttonsContent;
    public GameObject m_restoringContent;
    public GameObject m_restoreSuccessContent;
    public GameObject m_restoreFailedContent;

    Coroutine m_restoreRoutine;

    void OnEnable()
    {
        // Handlers are attached on enable and removed on disable, so a disabled popup receives no
        // restore results.
        IAPManager.OnRestoredPurchases += OnRestoredPurchases;
        IAPManager.OnRestoredFailed += OnRestoredFailed;
    }

    void OnDisable()
    {
        IAPManager.OnRestoredPurchases -= OnRestoredPurchases;
        IAPManager.OnRestoredFailed -= OnRestoredFailed;
    }

    public override void Open()
    {
        Debug.Log("打开设置界面-------------");
        AdsManagerInfo.Instance.AddInsertScreenAds (() => {
            
        }, "game");
        // Each Open starts from the buttons panel with all restore panels hidden, whatever state
        // an earlier restore left.
        m_buttonsContent.SetActive(true);
        m_restoringContent.SetActive(false);
        m_restoreSuccessContent.SetActive(false);
        m_restoreFailedContent.SetActive(false);

        m_content.SetActive(true);

        base.Open();

		restorePurchasesButton.SetActive (false);

        if (Social.localUser.authenticated)
        {
            signInGoogleButton.SetActive(false);
            signOutGoogleButton.SetActive(true);
        }
        else
        {
            signInGoogleButton.SetActive(true);
            signOutGoogleButton.SetActive(false);
        }
    }

    public override void Close()
    {
        // Stops a pending AfterRestoreProcess so it cannot reopen the popup two seconds after it
        // was closed.
        if (m_restoreRoutine != null)
        {
            StopCoroutine(m_restoreRoutine);
        }

        base.Close();

    }

    public void RestorePurchases()
    {
        SingletonBehaviour<IAPManager>.Instance.RestorePurchases();
        m_buttonsContent.SetActive(false);
        m_restoringContent.SetActive(true);
    }

    void OnRestoredPurchases()
    {
        m_restoringContent.SetActive(false);
        m_restoreSuccessContent.SetActive(true);

        m_restoreRoutine = StartCoroutine(AfterRestoreProcess());   
    }

    void OnRestoredFailed()
    {
        m_restoringContent.SetActive(false);
        m_restoreFailedContent.SetActive(true);

        m_restoreRoutine = StartCoroutine(AfterRestoreProcess());
    }

    IEnumerator AfterRestoreProcess()
    {
        yield return new WaitForSeconds(2.0f);
        Open();
    }

    /// <summary>
    /// Keeps the two Google buttons mutually exclusive, the same way the branch in Open does.
    /// </summary>
    public void HideGoogleSignInButton()
    {
        signInGoogleButton.SetActive(false);
        signOutGoogleButton.SetActive(true);
    }

    public void ShowGoogleSignInButton()
    {
        signInGoogleButton.SetActive(true);
        signOutGoogleButton.SetActive(false);
    }

    public void PrivacyPolicyButton()
    {
    }
}
