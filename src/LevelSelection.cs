using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// The story map of the main menu: one page per story episode under the scroll view. An unlocked
/// episode's page holds a level button per level; a locked one shows the stars it needs.
/// </summary>
public class LevelSelection : MonoBehaviour
{
    public static bool ReturningWithoutCompletion;

    public HorizontalScrollSnap ScrollSnap { get; private set; }
    public ScrollRect ScrollRect { get; private set; }

    [Header("Pages are made under the scroll view's content")]
    public Transform m_contentParent;
    public GameObject m_pagePrefab;
    public LevelButton m_levelButtonPrefab;

    public GameObject m_arrowLeft;
    public GameObject m_arrowRight;

    private Coroutine m_changePageRoutine;

    void Awake()
    {
        ScrollRect = GetComponentInChildren<ScrollRect>(true);
        ScrollSnap = GetComponentInChildren<HorizontalScrollSnap>(true);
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

    void Start()
    {
        for (int i = 0; i < EpisodeDefinitions.StoryEPDefs.Length; i++)
        {
            CreatePage(EpisodeDefinitions.StoryEPDefs[i]);
        }

        // Pages exist now, so the scroll snap can count them.
        ScrollSnap.Initialize();
        ScrollSnap.SnapToPage(SaveData.GetLastSelectedEpisode());
        UpdateArrows();
    }

    /// <summary>
    /// The page's first Text shows the episode's name, and for a locked episode the stars had
    /// against the stars needed.
    /// </summary>
    void CreatePage(EpisodeDefinition ep)
    {
        GameObject page = Instantiate(m_pagePrefab, m_contentParent.position, Quaternion.identity);
        page.transform.SetParent(m_contentParent);
        page.name = "EpisodePage_" + ep.Index;
        page.SetActive(true);

        Text topic = page.GetComponentInChildren<Text>(true);
        if (IsEpisodeLocked(ep))
        {
            topic.text = ep.Name + "\n" + SaveData.GetStarCount() + "/" + ep.StarsRequired;
            return;
        }
        topic.text = ep.Name;

        var levels = LevelDefinitions.GetLevelDefinitionsFromEpisode(ep);
        // An unlocked episode always has its first level open.
        SaveData.SaveLevelLocked(levels[0], false);

        for (int i = 0; i < levels.Count; i++)
        {
            GameObject button = Instantiate(m_levelButtonPrefab.gameObject, page.transform.position, Quaternion.identity);
            button.transform.SetParent(page.transform);
            button.name = "LevelButton_" + levels[i].Scene;
            button.SetActive(true);
            button.GetComponent<LevelButton>().Initialize(levels[i]);
        }
    }

    /// <summary>
    /// As RacingMenu.IsEpisodeLocked: enough stars unlock the episode for good in the save.
    /// </summary>
    bool IsEpisodeLocked(EpisodeDefinition ep)
    {
        if (SaveData.GetStarCount() >= ep.StarsRequired)
        {
            SaveData.SaveEpisodeLocked(ep, false);
        }
        return SaveData.GetEpisodeSaveData(ep).Locked;
    }

    public void NextPage()
    {
        ScrollSnap.NextScreen();
        DelayedUpdateArrows();
    }

    public void PreviousPage()
    {
        ScrollSnap.PreviousScreen();
        DelayedUpdateArrows();
    }

    public void HideArrows()
    {
        m_arrowRight.SetActive(false);
        m_arrowLeft.SetActive(false);
    }

    void DelayedUpdateArrows()
    {
        if (m_changePageRoutine != null)
        {
            StopCoroutine(m_changePageRoutine);
        }

        m_changePageRoutine = StartCoroutine(CoroutineExtensions.DelayAction(UpdateArrows, 0.3f));
    }

    /// <summary>
    /// Also remembers the page shown, so the map opens on it next time.
    /// </summary>
    public void UpdateArrows()
    {
        int page = ScrollSnap.CurrentScreen();
        m_arrowRight.SetActive(page < ScrollSnap.ScreenCount - 1);
        m_arrowLeft.SetActive(page > 0);
        SaveData.SaveLastSelectedEpisode(page);
    }
}
