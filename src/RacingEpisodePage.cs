/*
 * Shows one racing episode's page: title texts, a single button for the episode's first level, and
 * either playable, unlockable or locked content. Start looks up the parent menu and the episode
 * definition, then ReInitialize picks a state by asking the menu whether the episode is locked.
 * The menu calls ReInitialize on every page after an unlock. A locked page prices the missing
 * stars in SC, and UnlockViaSC pays that price, saves the unlock and refreshes all pages.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RacingEpisodePage : MonoBehaviour
{
    public EpisodeDefinitions.RacingEpisodeID m_episode;

    public GameObject m_levelContent;
    public GameObject m_unlockableContent;
    public GameObject m_lockedContent;

    public Animation m_idleAnimator;

    public Text[] m_episodeTopics;
    public LevelButton m_lvlBtn;

    private LevelDefinition m_currentLevelDef;
    private RacingMenu m_racingMenu;

    public Text m_currentStarsText;
    public Text m_requiredStarsText;
    public Text m_priceText;
    public AudioClipData m_unlockWithSCAudio;

    private int m_unlockPrice;

    private EpisodeDefinition m_epDef;

    void Start()
    {
        m_racingMenu = GetComponentInParent<RacingMenu>();
        m_epDef = EpisodeDefinitions.GetRacingEpisodeDefinition(m_episode);
        ReInitialize();
    }

    public void ReInitialize()
    {
        SetEpisodeTopic(m_epDef.Name);

        // IsEpisodeLocked may also save the episode as unlocked when there are enough stars, so
        // this check has a side effect.
        if (m_racingMenu.IsEpisodeLocked(m_epDef))
        {
            InitializeLockedState();
        }
        else
        {
            InitializeLevelsUnlockedState();
        }

        // Cached after either branch, so Play loads whichever level the button was last set up
        // with.
        m_currentLevelDef = m_lvlBtn.LevelDefinition;
    }

    public void UnlockViaSC()
    {
        if (ResourceManager.HasEnoughSC(m_unlockPrice))
        {
            // The unlock is saved before CheckLocks because each page's ReInitialize reads the
            // saved state. This page then takes the unlocked branch, so m_unlockPrice is not
            // recomputed before it is deducted.
            SaveData.SaveEpisodeLocked(m_epDef, false);
            m_racingMenu.CheckLocks();

            ResourceManager.DeductSC(m_unlockPrice);

            AudioManager.Instance.PlaySFX(m_unlockWithSCAudio);
        }
        else
        {
            InAppPurchasePage.Instance.OpenStore();
        }
    }

    public void InitializeLevelsUnlockedState()
    {
        SetContentUnlocked();

        List<LevelDefinition> levelDefList = LevelDefinitions.GetLevelDefinitionsFromEpisode(m_epDef);

        // Only the episode's first level is unlocked and shown, so the episode needs at least one
        // level.
        SaveData.SaveLevelLocked(levelDefList[0], false);

        LevelDefinition lvlDef = levelDefList[0];
        m_lvlBtn.name = "LevelButton_" + lvlDef.Scene;

        m_lvlBtn.Initialize(lvlDef);
    }

    public void InitializeLockedState()
    {
        List<LevelDefinition> levelDefList = LevelDefinitions.GetLevelDefinitionsFromEpisode(m_epDef);

        LevelDefinition lvlDef = levelDefList[0];
        m_lvlBtn.name = "LevelButton_" + lvlDef.Scene;

        m_lvlBtn.Initialize(lvlDef);
        SetRequiredStars();

        // The content switch runs 0.02 s later through DelayAction, after the level button has
        // been initialized.
        StartCoroutine(CoroutineExtensions.DelayAction(() => { SetContentLocked(); }, 0.02f));
    }

    private void SetEpisodeTopic(string topic)
    {
        for (int i = 0; i < m_episodeTopics.Length; i++)
        {
            m_episodeTopics[i].text = topic;
        }
    }

    public void Play()
    {
        GameManager.CurrentLevel = m_currentLevelDef;
        SceneController.LoadSceneWithLoadingScreen(m_currentLevelDef.Scene);
    }

    private void SetContentUnlocked()
    {
        m_levelContent.SetActive(true);
        m_lockedContent.SetActive(false);
        m_unlockableContent.SetActive(false);
    }

    private void SetContentLocked()
    {
        m_levelContent.SetActive(false);
        m_lockedContent.SetActive(false);
        m_unlockableContent.SetActive(false);

        // If the previous episode is still locked, the fully locked panel shows; otherwise the
        // panel for unlocking with SC shows.
        bool lockViaPrevEpisode = EpisodeDefinitions.IsPreviousRacingEpisodeLocked(m_epDef);

        if (lockViaPrevEpisode)
        {
            m_lockedContent.SetActive(true);
        }
        else
        {
            m_unlockableContent.SetActive(true);
        }
    }

    private void SetRequiredStars()
    {
        int currentStars = SaveData.GetStarCount();
        int requiredStars = m_epDef.StarsRequired;

        // 25 SC per missing star: with 5 stars required and 2 owned, the price is 75.
        m_unlockPrice = (requiredStars - currentStars) * 25;

        m_currentStarsText.text = currentStars.ToString();
        m_requiredStarsText.text = requiredStars.ToString();
        m_priceText.text = m_unlockPrice.ToString();
    }

    private bool HasEnoughStars()
    {
        int currentStars = SaveData.GetStarCount();
        int requiredStars = m_epDef.StarsRequired;

        return currentStars >= requiredStars;
    }
}
