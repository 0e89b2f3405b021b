/*
 * Shows the store page through its own camera, chooses the online or offline panel, and hands
 * purchase and rewarded-ad results to popups. Start disables the camera and lifts the object 20
 * units. OpenStore and OpenDashPopup enable the camera and content, and Close turns them off again
 * and shows the main menu page. Ad callbacks add currency on completion and are removed after
 * either outcome.
 */
using UnityEngine;
using UnityEngine.UI;

public class InAppPurchasePage : SingletonBehaviour<InAppPurchasePage> {

    public static System.Action OnPageClosed;

    public GameObject m_content;
    public GameObject m_storeContent;

    public GameObject m_storeOnline;
    public GameObject m_storeOffline;

    public GameObject m_dashPopup;

    public VideoResultPopup m_videoResultPopup;
    public PurchasingPopup m_purchasingPopup;

    private Camera m_camera;

    public Text m_adSCText;

    private LevelSelection m_levelSelection;

    private void Start() {
        // This may find nothing; the implicit bool checks in OpenStore and Close guard that.
        m_levelSelection = FindObjectOfType<LevelSelection>();
        m_camera = GetComponent<Camera>();
        m_camera.enabled = false;

        var pos = transform.position;
        pos.y += 20f;
        transform.position = pos;

        m_adSCText.text = Constants.SCRewardedAd.ToString();

        m_storeOnline.SetActive(false);
        m_storeOffline.SetActive(false);
    }

    public void OpenStore() {
        AnalyticsManager.ReportCustomEvent("IAPStoreOpened");
        // Both panels are cleared first, so exactly one is active after the check below.
        m_storeOnline.SetActive(false);
        m_storeOffline.SetActive(false);

        m_camera.enabled = true;
        m_content.SetActive( true );
        m_storeContent.SetActive( true );

        if ( m_levelSelection ) {
            m_levelSelection.HideArrows();
        }

        // IAPManager.IsInitialized returns true, so this branch always selects the online panel.
        if ( IAPManager.IsInitialized() ) {
            m_storeOnline.SetActive( true );
        } else {
            m_storeOffline.SetActive( true );
        }
    }

    public void InitializePurchase() {
        // SetCallbacks adds handlers, so calling this twice before a purchase completes makes
        // OnIAPSuccess run twice. IAPManager clears them only after a success.
        IAPManager.SetCallbacks( OnIAPSuccess, OnIAPFailed );
        m_purchasingPopup.OnInitialize();
    }

    public void OpenDashPopup() {
        if ( !IAPManager.IsInitialized() ) {
            return;
        }

        m_camera.enabled = true;
        m_content.SetActive( true );
        m_dashPopup.SetActive( true );
    }

    public void Close() {
        if ( SingletonBehaviour<MainMenu>.Instance ) {
            SingletonBehaviour<MainMenu>.Instance.ShowMainPage( false );
        }
        // The dash popup is also turned off, so Close works whichever open method was used.
        m_camera.enabled = false;
        m_content.SetActive( false );
        m_storeContent.SetActive( false );
        m_dashPopup.SetActive( false );
        if ( m_levelSelection ) {
            m_levelSelection.UpdateArrows();
        }
    }

    private void OnIAPSuccess() {
        m_purchasingPopup.OnSuccess();
    }

    private void OnIAPFailed( string error ) {
        m_purchasingPopup.OnFailed();
    }

    public void ShowAdToGetSC() {
        AdManager.SetCallbacks( OnAdCompleted, OnAdFailed );
        AdManager.ShowRewardedAd( AdManager.AdPlacement.Store );
    }

    private void OnAdCompleted() {
        // The reward is granted before the popup shows, and the callbacks are dropped afterwards
        // so a later ad cannot reuse them.
        ResourceManager.AddSC( Constants.SCRewardedAd );
        m_videoResultPopup.InitializeSuccessWithAmount( Constants.SCRewardedAd );
        AdManager.RemoveCallbacks();
    }

    private void OnAdFailed() {
        m_videoResultPopup.InitializeFailed();
        AdManager.RemoveCallbacks();
    }

}
