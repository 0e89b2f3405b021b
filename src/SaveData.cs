/*
 * Reads and writes PlayerPrefs and PlayerPrefsX under fixed keys for settings, one-time flags,
 * coins, characters, episodes and per-level results. Keys for a level, episode or character join a
 * prefix, its Scene or name, and a suffix, so two levels with the same Scene share data. Reads
 * supply defaults for missing keys: coins start at 200, and levels and episodes read as locked.
 * UnlockFirstAssets seeds the first level, episode and character on the first launch only.
 */
using UnityEngine;

public static class SaveData
{
	#region Save/Load game launch
	// Is the game launched for the first time or not
	public static void SetHasLaunchedBefore()
	{
		PlayerPrefsX.SetBool("HasLaunchedGameBefore", true);
	}
	public static bool HasLaunchedBefore()
	{
		return PlayerPrefsX.GetBool("HasLaunchedGameBefore");
	}
	#endregion

	#region Audio settings
	public static void SetSFXMuted(bool muted)
	{
		PlayerPrefsX.SetBool("AudioSFXMuted", muted);
	}
	public static bool IsSFXMuted()
	{
		return PlayerPrefsX.GetBool("AudioSFXMuted");
	}

	public static void SetMusicMuted(bool muted)
	{
		PlayerPrefsX.SetBool("AudioMusicMuted", muted);
	}
	public static bool IsMusicMuted()
	{
		return PlayerPrefsX.GetBool("AudioMusicMuted");
	}
	#endregion

	#region Tutorial
	public static void SetPlayedTutorial()
	{
		PlayerPrefsX.SetBool("TutorialPlayed", true);
	}

	public static bool HasPlayedTutorial()
	{
		return PlayerPrefsX.GetBool("TutorialPlayed");
	}
	#endregion

    #region Challenge Tutorial

    public static void SetChallengeTutorialShown()
	{
		PlayerPrefsX.SetBool("ChallengeTutorialShown", true);
	}

	public static bool HasChallengeTutorialShown()
	{
		return PlayerPrefsX.GetBool("ChallengeTutorialShown");
	}
    #endregion

    #region SC amount
    public static void SaveSCAmount(int amount)
    {
        PlayerPrefs.SetInt("CoinAmount", amount);
    }
    public static int GetSCAmount()
    {
        // Without a stored value the balance reads as 200, so a new player starts with 200 coins.
        return PlayerPrefs.GetInt("CoinAmount", 200);
    }
	#endregion

	#region Dash / Cooldown
	public static void SaveDashPurchased()
	{
		PlayerPrefsX.SetBool("DashCooldownPurchased", true);
	}
	public static bool IsDashPurchased()
	{
		return PlayerPrefsX.GetBool("DashCooldownPurchased");
	}
	#endregion

	#region IAP
	public static void SaveHasBoughtIAP()
	{
		PlayerPrefsX.SetBool("HasBoughtIAP", true);
	}
	public static bool HasBoughtIAP()
	{
		return PlayerPrefsX.GetBool("HasBoughtIAP");
	}
	#endregion

	#region Dash IAP
	public static void SaveDashLevelCompleted()
	{
		PlayerPrefsX.SetBool("DashLevelCompleted", true);
	}
	public static bool HasDashLevelCompleted()
	{
		return PlayerPrefsX.GetBool("DashLevelCompleted");
	}

	/// <summary>
	/// Returns false if Dash IAP dialog hasn't been shown yet, sets it to true afterwards
	/// If it has, always returns true.
	/// </summary>
	/// <returns></returns>
	public static bool HasDashAdBeenShown()
	{
		// The first call finds no flag, stores it and returns false; every later call returns
		// true, so callers get false exactly once.
		bool result = PlayerPrefsX.GetBool("DashAdShown");
		if (!result)
		{
			PlayerPrefsX.SetBool("DashAdShown", true);
			return false;
		}
		else
		{
			return true;
		}
	}
	#endregion

	#region Character unlock / current character
	static string m_characterPrefix = "Character";
	static string m_unlockedSuffix = "Unlocked";

	public static void UnlockCharacter(CharacterLibraryItem cli)
	{
		// The key is the prefix, the character object's name and the suffix, so renaming the
		// character loses its unlock state.
		string key = m_characterPrefix + cli.Character.name + m_unlockedSuffix;
		PlayerPrefsX.SetBool(key, true);
	}
	public static bool IsCharacterUnlocked(CharacterLibraryItem cli)
	{
		string key = m_characterPrefix + cli.Character.name + m_unlockedSuffix;
		return PlayerPrefsX.GetBool(key);
	}

    static string m_currentCharacterID = "CurrentCharacterIndex";

    public static void SetCurrentCharacterIndex(int index)
    {
        PlayerPrefs.SetInt(m_currentCharacterID, index);
    }
    public static int GetCurrentCharacterIndex()
    {
        // Reads 0 when no index is stored.
        return PlayerPrefs.GetInt(m_currentCharacterID, 0);
    }
    #endregion

    #region First unlocks

    public static void UnlockFirstAssets()
    {
        // Runs only until the first launch is recorded. SetHasLaunchedBefore comes last, so if an
        // earlier step throws, the next call runs the whole setup again.
        if (HasLaunchedBefore())
            return;

        LevelDefinition firstLevel = new LevelDefinition("Ep001Level001");
        SaveLevelLocked(firstLevel, false);

        EpisodeDefinition firstEpisode = EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.KitchenI);
        SaveEpisodeLocked(firstEpisode, false);

        // Needs the CharacterLibrary instance to hold at least one character; its first entry
        // becomes the starting character.
        CharacterLibraryItem firstCharacter = SingletonBehaviour<CharacterLibrary>.Instance.Characters[0];
        UnlockCharacter(firstCharacter);
        CharacterLibrary.SetCurrentCharacter(firstCharacter.Character);

        SetCurrentCharacterIndex(0);
        SetHasLaunchedBefore();
    }

    #endregion
    #region Episode API

    static string m_episodeDataPrefix = "EpisodeData";

    public static void SaveEpisodeLocked(EpisodeDefinition epDef, bool locked)
    {
        // m_lockedSuffix is shared with the level keys; episode and level keys differ only by
        // their prefixes.
        string key = m_episodeDataPrefix + epDef.Name + m_lockedSuffix;
        PlayerPrefsX.SetBool(key, locked);
    }

    public static EpisodeSaveData GetEpisodeSaveData(EpisodeDefinition epDef)
    {
        EpisodeSaveData data = new EpisodeSaveData();

        // A missing key means locked, so only episodes saved as unlocked read as open.
        data.Locked = PlayerPrefsX.GetBool(m_episodeDataPrefix + epDef.Name + m_lockedSuffix, true);

        return data;
    }
    public class EpisodeSaveData
    {
        public bool Locked;
    }
    #endregion

    #region Level API

    static string m_levelDataPrefix = "LevelData";
	static string m_missionPrefix = "Mission";

	static string m_lockedSuffix = "Locked";
	static string m_completedSuffix = "Completed";

	static string m_starCountSuffix = "StarCount";
	static string m_bestScoreSuffix = "BestScore";
    static string m_bestTimeSuffix = "BestTime";

    public static void SaveLevelLocked(LevelDefinition lDef, bool locked)
	{
		string key = m_levelDataPrefix + lDef.Scene + m_lockedSuffix;
		PlayerPrefsX.SetBool(key, locked);
	}

	public static void SaveLevelData(LevelDefinition lDef, int starCount)
	{
		string key = m_levelDataPrefix + lDef.Scene + m_starCountSuffix;
		// Overwrites the star count without comparing it to the stored one.
		PlayerPrefs.SetInt(key, starCount);
    }

    public static void SaveLevelData(LevelDefinition lDef, int score, float time)
    {
        string scoreKey = m_levelDataPrefix + lDef.Scene + m_bestScoreSuffix;
        string timeKey = m_levelDataPrefix + lDef.Scene + m_bestTimeSuffix;

        // A missing score reads as 0, so a score of 0 is never stored. A missing time reads as
        // infinity, so any first finite time is stored.
        int oldBestScore = PlayerPrefs.GetInt(scoreKey);
        float oldBestTime = PlayerPrefs.GetFloat(timeKey, Mathf.Infinity);
        
        // Each value is compared separately, so a run can set a new best time while an older,
        // higher best score stays.
        if (score > oldBestScore)
        {
            PlayerPrefs.SetInt(scoreKey, score);
        }
        if (time < oldBestTime)
        {
            PlayerPrefs.SetFloat(timeKey, time);
        }
    }

    public static void SaveLevelMissionCompleted(LevelDefinition lDef, MissionDefinition mDef)
	{
		// Completion is keyed by the level's Scene and the mission's Type, so missions of the same
		// Type in one level share one flag.
		string key = m_levelDataPrefix + lDef.Scene + m_missionPrefix + mDef.Type + m_completedSuffix;
		PlayerPrefsX.SetBool(key, true);
	}
	public static bool IsMissionCompleted(LevelDefinition lDef, MissionDefinition mDef)
	{
		string key = m_levelDataPrefix + lDef.Scene + m_missionPrefix + mDef.Type + m_completedSuffix;
		return PlayerPrefsX.GetBool(key);
	}

	// Single save api call for all level-independent data
	public static LevelSaveData GetLevelSaveData(LevelDefinition lDef)
	{
		LevelSaveData data = new LevelSaveData();

        // Defaults are 0 stars, locked, best time 0 and best score 0; a best time of 0 therefore
        // means no result has been saved yet.
        data.StarsAchieved = PlayerPrefs.GetInt(m_levelDataPrefix + lDef.Scene + m_starCountSuffix, 0);
        data.Locked = PlayerPrefsX.GetBool(m_levelDataPrefix + lDef.Scene + m_lockedSuffix, true);
        data.BestTime = PlayerPrefs.GetFloat(m_levelDataPrefix + lDef.Scene + m_bestTimeSuffix, 0);
        data.BestScore = PlayerPrefs.GetInt(m_levelDataPrefix + lDef.Scene + m_bestScoreSuffix, 0);

        return data;
	}

    public static int GetStarCount()
    {
        int starCount = 0;

        // Counts one star per completed mission across all story levels, and levels with a null
        // Missions array add nothing. For example, two levels with three and two missions, of
        // which two and one are completed, give 3.
        var storyLevels = LevelDefinitions.GetStoryLevelsAsList();
        for (int i = 0; i < storyLevels.Count; i++)
        {
            if (storyLevels[i].Missions != null)
            {
				for (int j = 0; j < storyLevels[i].Missions.Length; j++)
                {
                    if (IsMissionCompleted(storyLevels[i], storyLevels[i].Missions[j]))
                    {
                        starCount++;
                    }
                }
            }
        }
        return starCount;
    }

    public class LevelSaveData
	{
        public int StarsAchieved;
        public bool Locked;
        public float BestTime;
        public int BestScore;
    }
    #endregion


    #region Other
    public static void SaveLastSelectedEpisode(int ep)
    {
        PlayerPrefs.SetInt("LastSelectedEpisode", ep);
    }
    public static int GetLastSelectedEpisode()
    {
        // Reads episode 0 when nothing is stored.
        return PlayerPrefs.GetInt("LastSelectedEpisode", 0);
    }
    public static void SaveLastSavedRotationValue(float value)
    {
        PlayerPrefs.SetFloat("LastSavedRotationValue", value);
    }
    public static float GetLastSavedRotationValue()
    {
        // Reads 0 when nothing is stored.
        return PlayerPrefs.GetFloat("LastSavedRotationValue");
    }
	public static void SaveNeverShowCrossPromo()
	{
		PlayerPrefsX.SetBool("NeverShowCrossPromo", true);
	}
	public static bool GetNeverShowCrossPromo()
	{
		return PlayerPrefsX.GetBool("NeverShowCrossPromo");
	}

    public static void SaveLevelPlayCount()
    {
        // A missing count reads as 0, so the first call stores 1.
        int playCount = PlayerPrefs.GetInt("LevelPlayCount");
        playCount++;
        PlayerPrefs.SetInt("LevelPlayCount", playCount);
    }
    public static int GetLevelPlayCount()
    {
        return PlayerPrefs.GetInt("LevelPlayCount");
    }

    public static void SaveRateThisAppShown()
    {
        PlayerPrefsX.SetBool("RateThisAppShown", true);
    }
    public static bool GetRateThisAppShown()
    {
        return PlayerPrefsX.GetBool("RateThisAppShown");
    }
    #endregion
}
