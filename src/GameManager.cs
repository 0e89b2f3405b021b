using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs one level: its state from the intro to the level end, death and revive, the level-end
/// saves, and on a racing track the laps, points and time. One per level scene.
/// </summary>
public class GameManager : SingletonBehaviour<GameManager>
{
    #region Inspector

    // Seconds the death caption shows before the revive offer or the game over page.
    public float m_deathCaptionTime = 1.5f;

    #endregion Inspector

    public static Action OnRevive;
    public static Action OnPointsAdded;
    public static Action OnLapAdded;

    public static GameMode GameMode;
    // Set before the level scene loads; null in menus.
    public static LevelDefinition CurrentLevel { get; set; }
    public static bool Paused;
    // Plays finished since the game was loaded, counted for the ads.
    public static int GameplaysSinceLoadForSkippableAds;
    public static int GameplaysSinceLastCrossPromoSquare;

    public GameState GameState { get; private set; }

    // Deaths that got a revive offer, 1 to the number of revive prices.
    public int TryCount { get; private set; }

    // Racing: 0 until the start line, whose crossing begins lap 1; passing the goal after the last lap finishes the race.
    public int Lap { get; private set; }
    public float PlayTimer { get; private set; }
    int m_addedPoints;

    GameState m_stateBeforeCutscene;

    public int Points
    {
        get
        {
            RacingLevelData data = SingletonBehaviour<RacingLevelData>.Instance;
            int deduction = Mathf.FloorToInt(Mathf.Max(0.0f, PlayTimer - data.PointDeductionStartsAtSeconds)) * data.PointDeductionPerSecond;
            return Mathf.Max(0, data.MaxPoints - deduction) + m_addedPoints;
        }
    }

    #region Monobehavior

    void OnEnable()
    {
        UserInput.OnDown += OnInputDown;
    }

    void OnDisable()
    {
        UserInput.OnDown -= OnInputDown;
    }

    void Start()
    {
        // A racing track is a scene with RacingLevelData.
        GameMode = SingletonBehaviour<RacingLevelData>.Instance ? GameMode.Racing : GameMode.Walking;

        if (SingletonBehaviour<PlayerCharacter>.Instance)
            SingletonBehaviour<PlayerCharacter>.Instance.Initialize();

        if (GameMode == GameMode.Racing)
            StartCoroutine(OpenRacingCountdown());

        // The intro cutscene may have started already (CameraManager.Start).
        if (GameState == GameState.Menu)
            SetGameState(GameState.WaitingForStart);
    }

    void Update()
    {
        if (GameMode == GameMode.Racing && GameState == GameState.Ingame)
            PlayTimer += Time.deltaTime;
    }

    #endregion Monobehavior

    IEnumerator OpenRacingCountdown()
    {
        // A frame later, so the popup's own Start has made it ready to open. Its countdown sets
        // Ingame.
        yield return null;
        FindObjectOfType<RacingPrewarm>().Initialize();
    }

    void OnInputDown()
    {
        // On a walking level the first tap starts the walk, also after a revive.
        if (GameMode != GameMode.Walking || GameState != GameState.WaitingForStart)
            return;

        SetGameState(GameState.Ingame);
        SingletonBehaviour<PlayerCharacter>.Instance.OnGameStart();
    }

    public void SetGameState(GameState state)
    {
        GameState = state;
    }

    #region Cutscenes

    public void StartCutscene()
    {
        // A cutscene after death or level end leaves the state as it is.
        if (GameState == GameState.WaitingForRevive || GameState == GameState.LevelEnd)
            return;

        if (GameState != GameState.InCutscene)
            m_stateBeforeCutscene = GameState;
        SetGameState(GameState.InCutscene);
    }

    public void EndCutscene()
    {
        if (GameState != GameState.InCutscene)
            return;

        // The intro ends waiting for the first tap; a cutscene met while walking walks on.
        SetGameState(m_stateBeforeCutscene == GameState.Ingame ? GameState.Ingame : GameState.WaitingForStart);
    }

    #endregion Cutscenes

    #region Death and revive

    public void OnLevelFailed(PlayerCharacter.DeathCause cause)
    {
        if (GameState == GameState.WaitingForRevive || GameState == GameState.LevelEnd)
            return;

        SetGameState(GameState.WaitingForRevive);
        StartCoroutine(FailSequence(cause));
    }

    IEnumerator FailSequence(PlayerCharacter.DeathCause cause)
    {
        SingletonBehaviour<IngameUIManager>.Instance.DeathCauseEffect.Animate(cause);
        yield return new WaitForSeconds(m_deathCaptionTime);

        // One offer per revive price; once they are used up the play is over.
        if (TryCount < Constants.ReviveSCPrices.Length)
        {
            TryCount++;
            SingletonBehaviour<IngameUIManager>.Instance.OpenRevivePage();
        }
        else
        {
            SingletonBehaviour<IngameUIManager>.Instance.ShowGameover();
        }
    }

    public void Revive()
    {
        // Back to the saved revive point, waiting for the tap that walks on.
        SingletonBehaviour<PlayerCharacter>.Instance.Revive();

        if (OnRevive != null)
            OnRevive();
    }

    #endregion Death and revive

    #region Level end

    public void OnLevelCompleted()
    {
        if (GameState == GameState.WaitingForRevive || GameState == GameState.LevelEnd)
            return;

        SetGameState(GameState.LevelEnd);

        if (CurrentLevel != null)
        {
            SingletonBehaviour<MissionManager>.Instance.SaveStars();
            UnlockNextLevel();

            if (SingletonBehaviour<MissionManager>.Instance.CurrentMissions.Exists(m => m.InitialMission.Type == MissionType.Dash))
                SaveData.SaveDashLevelCompleted();

            if (GameMode == GameMode.Racing)
                SaveData.SaveLevelData(CurrentLevel, Points, PlayTimer);
        }

        SingletonBehaviour<IngameUIManager>.Instance.ShowGameover();
    }

    void UnlockNextLevel()
    {
        List<LevelDefinition> levels = LevelDefinitions.GetAllLevelsAsList();
        int index = levels.FindIndex(level => level.Scene == CurrentLevel.Scene);
        if (index >= 0 && index + 1 < levels.Count)
            SaveData.SaveLevelLocked(levels[index + 1], false);
    }

    /// <summary>
    /// Called by IngameUIManager when the game over page opens: the play is over, completed or not.
    /// </summary>
    public void OnGameOver()
    {
        SetGameState(GameState.LevelEnd);

        SaveData.SaveLevelPlayCount();
        GameplaysSinceLoadForSkippableAds++;
        GameplaysSinceLastCrossPromoSquare++;
    }

    #endregion Level end

    #region Racing

    public void AddPoints(int points)
    {
        m_addedPoints += points;

        if (OnPointsAdded != null)
            OnPointsAdded();
    }

    public void AddLap()
    {
        Lap++;

        if (OnLapAdded != null)
            OnLapAdded();

        if (Lap > SingletonBehaviour<RacingLevelData>.Instance.Laps)
            OnLevelCompleted();
    }

    #endregion Racing
}
