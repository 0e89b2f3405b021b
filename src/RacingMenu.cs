/*
 * Racing level menu singleton with its own camera, a horizontal scroll snap of episode pages and
 * left and right arrows. Awake caches the camera, which stays disabled until Open, along with the
 * scroll components and every episode page, including inactive ones. Arrows hide while dragging
 * and are recomputed 0.3 s after a drag ends or the menu opens. IsEpisodeLocked also saves an
 * unlock when the star count meets the requirement.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class RacingMenu : SingletonBehaviour<RacingMenu>
{
    private Camera m_camera;
    public HorizontalScrollSnap ScrollSnap { get; private set; }
    public ScrollRect ScrollRect { get; private set; }

    public GameObject m_content;

    public GameObject m_arrowLeft;
    public GameObject m_arrowRight;

    private Coroutine m_changePageRoutine;
    private RacingEpisodePage[] m_epPages;

    public override void Awake()
    {
        base.Awake();
        m_camera = GetComponent<Camera>();
        m_camera.enabled = false;

        ScrollRect = GetComponentInChildren<ScrollRect>(true);
        ScrollSnap = GetComponentInChildren<HorizontalScrollSnap>(true);

        m_epPages = GetComponentsInChildren<RacingEpisodePage>(true);
    }

    void OnEnable()
    {
        ScrollSnap.OnDragBegin += HideArrows;
        ScrollSnap.OnDragEnd += DelayedUpdateArrows;
    }

    void OnDisable()
    {
        ScrollSnap.OnDragBegin -= HideArrows;
        ScrollSnap.OnDragEnd -= DelayedUpdateArrows;
    }

    public void Open()
    {
        Debug.Log("打开赛车游戏关卡界面-------------");
        AdsManagerInfo.Instance.AddInsertScreenAds(() => { }, "1");

        MainMenu.Instance.OpenRacingMenu();
        m_camera.enabled = true;
        m_content.SetActive(true);
        m_content.transform.localScale = new Vector3(1, 1, 1);
        m_arrowLeft.SetActive(false);
        // Both arrows start hidden, and DelayedUpdateArrows shows the right ones after the delay.
        m_arrowRight.SetActive(false);

        DelayedUpdateArrows();
    }

    public void Close()
    {
        MainMenu.Instance.CloseRacingMenu();
        m_camera.enabled = false;
        m_content.SetActive(false);
    }

    public void CheckLocks()
    {
        for (int i = 0; i < m_epPages.Length; i++)
        {
            m_epPages[i].ReInitialize();
        }
    }

    public void NextPage()
    {
        ScrollSnap.NextScreen();
    }

    public void PreviousPage()
    {
        ScrollSnap.PreviousScreen();
    }

    public void HideArrows()
    {
        m_arrowRight.SetActive(false);
        m_arrowLeft.SetActive(false);
    }

    void DelayedUpdateArrows()
    {
        // Any pending update is stopped, so repeated calls leave only one, which fires 0.3 s after
        // the last call.
        if (m_changePageRoutine != null)
        {
            StopCoroutine(m_changePageRoutine);
        }

        m_changePageRoutine = StartCoroutine(CoroutineExtensions.DelayAction(UpdateArrows, 0.3f));
    }

    public void UpdateArrows()
    {
        // With 3 screens, screen 0 shows only the right arrow, screen 1 shows both, and screen 2
        // shows only the left.
        bool showRight = ScrollSnap.CurrentScreen() < ScrollSnap.ScreenCount - 1;
        m_arrowRight.SetActive(showRight);

        bool showLeft = ScrollSnap.CurrentScreen() > 0;
        m_arrowLeft.SetActive(showLeft);
    }

    public bool IsEpisodeLocked(EpisodeDefinition ep)
    {
        bool locked = SaveData.GetEpisodeSaveData(ep).Locked;
        int starCount = SaveData.GetStarCount();
        int requiredStars = ep.StarsRequired;

        bool unlockViaStars = starCount >= requiredStars;

        // The star unlock is saved, so a later drop in stars does not lock the episode again.
        if (unlockViaStars)
        {
            SaveData.SaveEpisodeLocked(ep, false);
            locked = false;
        }

        return locked;
    }
}
