using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

using ALVORIA.CrossPromotion;


public class MainMenu : SingletonBehaviour<MainMenu>
{
    public static LevelDefinition NextLevel = null;

    public MainPage MainPage;
    public LevelSelection LevelSelection;
    public MainMenuCurrencyHUD CurrencyHUD;
    public RateThisAppPage RateThisAppPage;
    public CrossPromotionInterstitial CrossPromo;

    private PopupManager m_popupManager;

    public ParticleSystem m_scParticle;

    public SettingsPopup settingsPopup;
    public QuitPopup quitPopup;

    public RectTransform[] rectTransformExtras;

    public GameObject m_inputDisabler;
    public Camera m_sceneCamera;
    public float m_cameraPosMultiplier;

    private Camera m_mainCam;
    private float m_startZPosition;
    public float m_endZPosition;

    public float m_bgCameraSpeed;

    public static Action OnBack;


    private IEnumerator Start()
    {
        Input.multiTouchEnabled = false;


        int defaultDragThreshold = EventSystem.current.pixelDragThreshold;
        EventSystem.current.pixelDragThreshold = Mathf.Max(defaultDragThreshold, (int)(defaultDragThreshold * Screen.dpi / 160f));

        m_startZPosition = m_sceneCamera.transform.position.z;

        StartCoroutine(ZoomInOut());

        m_mainCam = GetComponent<Camera>();

        m_popupManager = GetComponent<PopupManager>();

        SingletonBehaviour<SpinnerPage>.Instance.Initialize();

        yield return null;

        if (SaveData.HasDashLevelCompleted() && !SaveData.HasDashAdBeenShown() && !SaveData.IsDashPurchased())
        {
            SingletonBehaviour<InAppPurchasePage>.Instance.OpenDashPopup();
        }

        yield return null;

        yield return new WaitForSeconds(1);

        if (AdManager.ShouldShowCrossPromo())
        {
            FindObjectOfType<CrossPromotionDisplay>().Open();
            GameManager.GameplaysSinceLastCrossPromoSquare = 0;
        }
    }

    private void Update()
    {
        UpdateSceneCameraX();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PressedBackButton();
        }
    }
     
	private void PressedBackButton()
    {
        if (CheckOpenMenus())
        {
            m_popupManager.OpenPopup(quitPopup);
        }
    }

    private bool CheckOpenMenus()
    {
        if (SingletonBehaviour<CharacterSelectionPage>.Instance.m_content.activeInHierarchy)
        {
            return false;
        }

        if (SingletonBehaviour<SpinnerPage>.Instance.m_content.activeInHierarchy)
        {
            return false;
        }

        if (SingletonBehaviour<InAppPurchasePage>.Instance.m_content.activeInHierarchy)
        {
            return false;
        }

        for (int i = 0; i < rectTransformExtras.Length; i++)
        {
            if (rectTransformExtras[i].transform.gameObject.activeInHierarchy)
            {
                return false;
            }
        }

        return true;
    }

    private void OnEnable()
    {
        CharacterSelectionPage.OnPageClosed += CloseCharacterSelection;

        CrossPromotion.OnInitialized += ShowCrossPromo;
    }

    private void OnDisable()
    {
        CharacterSelectionPage.OnPageClosed -= CloseCharacterSelection;

        CrossPromotion.OnInitialized -= ShowCrossPromo;
    }

    private void ShowCrossPromo()
    {
        if (CrossPromotion.InterstitialEnabled && !SaveData.HasBoughtIAP())
        {
            m_popupManager.OpenPopup(CrossPromo, false);

            Debug.Log("Opening Cross Promo Interstitial...");
        }
    }

    private void UpdateSceneCameraX()
    {
        Vector3 pos = m_sceneCamera.transform.position;
        pos.x = LevelSelection.ScrollRect.horizontalNormalizedPosition * LevelSelection.ScrollSnap.ScreenCount * m_cameraPosMultiplier;
        m_sceneCamera.transform.position = pos;
    }

    public void SetInput(bool enabled)
    {
        m_inputDisabler.SetActive(!enabled);
    }

    public void ShowMainPage(bool showHud = true)
    {
        if (showHud)
        {
            CurrencyHUD.Show();
        }
        MainPage.ShowButtons();
    }

    public void HideMainPage(bool hideHud = true)
    {
        if (hideHud)
        {
            CurrencyHUD.Hide();
        }
        MainPage.HideButtons();
    }

    public void OpenRacingMenu()
    {
        m_mainCam.enabled = false;
        m_sceneCamera.enabled = false;
    }

    public void CloseRacingMenu()
    {
        m_mainCam.enabled = true;
        m_sceneCamera.enabled = true;
    }

    public void OpenCharacterSelection()
    {
        Debug.Log("打开皮肤界面-------------");
        AdsManagerInfo.Instance.AddInsertScreenAds(() =>
        {

        }, "game");
        m_mainCam.enabled = false;
        m_sceneCamera.enabled = false;
        RenderSettings.fog = false;
        SingletonBehaviour<CharacterSelectionPage>.Instance.Open();
    }

    public void CloseCharacterSelection()
    {
        m_mainCam.enabled = true;
        m_sceneCamera.enabled = true;
        RenderSettings.fog = true;
    }


    private IEnumerator ZoomInOut()
    {
        float l_time = 0;
        float l_smooth;
        Vector3 l_pos;

        while (l_time <= 1f)
        {
            l_smooth = Mathf.SmoothStep(0f, 1f, l_time);
			l_pos = m_sceneCamera.transform.position;
            l_pos.z = Mathf.Lerp(m_startZPosition, m_endZPosition, l_smooth); 
            m_sceneCamera.transform.position = l_pos;
            l_time += Time.deltaTime * m_bgCameraSpeed;
            yield return null;
        }

        l_time = 0;

        while(l_time <= 1f)
        {
            l_smooth = Mathf.SmoothStep(0f, 1f, l_time);
            l_pos = m_sceneCamera.transform.position;
            l_pos.z = Mathf.Lerp(m_endZPosition, m_startZPosition, l_smooth);
            m_sceneCamera.transform.position = l_pos;
            l_time += Time.deltaTime * m_bgCameraSpeed;
            yield return null;
        }

        StartCoroutine(ZoomInOut());
        yield break;
    }

    public void PlaySCParticle()
    {
        m_scParticle.Play();
    }

    public void SignInGooglePlay()
    {
        if (Social.localUser.authenticated)
        {
            return;
        }
    }

    public void SignOutGooglePlay()
    {
#if UNITY_ANDROID
        PlayerPrefs.SetString("AuthenticationChoise", "false");
#endif
        settingsPopup.ShowGoogleSignInButton();
    }
}
