using UnityEngine;

/// <summary>
/// The in-game UI of a level: letterbox, death caption, revive, pause and game over pages, the
/// currency HUD and, on racing tracks, the racing HUD.
/// </summary>
public class IngameUIManager : SingletonBehaviour<IngameUIManager>
{
    #region Inspector

    public CutsceneUI m_cutsceneUI;
    public DeathCauseEffect m_deathCauseEffect;
    public RevivePage m_revivePage;
    public PausePage m_pausePage;
    public GameOverPage m_gameOverPage;
    public IngameCurrencyHUD m_currencyHUD;
    // Racing tracks only.
    public RacingHUD m_racingHUD;
    // Optional.
    public GameObject m_dashTutorial;

    #endregion Inspector

    bool m_gameOverShown;

    public DeathCauseEffect DeathCauseEffect { get { return m_deathCauseEffect; } }
    public GameOverPage GameOverPage { get { return m_gameOverPage; } }

    void Update()
    {
        GameState state = SingletonBehaviour<GameManager>.Instance.GameState;
        // The revive and game over pages keep their own time, so there is no pause over them.
        if (Input.GetKeyDown(KeyCode.Escape) && !GameManager.Paused &&
            state != GameState.WaitingForRevive && state != GameState.LevelEnd)
        {
            m_pausePage.Open();
        }
    }

    public void StartCutscene(bool letterbox)
    {
        if (letterbox)
            m_cutsceneUI.Appear();

        if (m_racingHUD)
            m_racingHUD.SetActive(false);
    }

    public void EndCutscene(bool letterbox)
    {
        if (letterbox)
            m_cutsceneUI.Disappear();

        if (m_racingHUD)
            m_racingHUD.SetActive(true);
    }

    public void SetDashTutorial(bool active)
    {
        if (m_dashTutorial)
            m_dashTutorial.SetActive(active);
    }

    public void OpenRevivePage()
    {
        m_revivePage.Open();
    }

    public void ShowGameover()
    {
        if (m_gameOverShown)
            return;
        m_gameOverShown = true;

        // A completed level has reached LevelEnd already; a failed one is still waiting for revive.
        bool completed = SingletonBehaviour<GameManager>.Instance.GameState == GameState.LevelEnd;
        SingletonBehaviour<GameManager>.Instance.OnGameOver();

        m_currencyHUD.OnGameOver();
        if (m_racingHUD)
            m_racingHUD.OnGameOver();

        SingletonBehaviour<ShareToServices>.Instance.TakeScreenshot();
        m_gameOverPage.Open(completed);
    }

    public void CollectSC()
    {
        m_currencyHUD.CollectSC();
    }

    public void OnRewardedSuccess()
    {
        m_gameOverPage.OnRewardedSuccess();
    }

    public void OnRewardedFailed()
    {
        // The rewarded-ad button stays, so the ad can be tried again.
    }
}
