/*
 * Debug keys that work only in the Windows or macOS editor. They wipe PlayerPrefs, reload the
 * scene, finish or fail the level, speed up time, and unlock levels. Finishing and the three-star
 * key report progress through MissionManager. Unlocking everything also restarts through
 * SceneController.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
public class CommonShortcutKeys : MonoBehaviour
{
    void Update()
    {
        // In any player build this returns before any key is read.
        if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.K))
        {
            PlayerPrefs.DeleteAll();
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            FinishLevel();
        }

        // Uses GetKey instead of GetKeyDown, so each frame the key is held reports progress again.
        if (Input.GetKey(KeyCode.A))
        {
            FinishLevelWithThreeStars();
        }

        if (Input.GetKeyDown(KeyCode.F))
        {
            FailLevel();
        }


        if (Input.GetKey(KeyCode.T))
        {
            Time.timeScale = 10;
        }

        else if (Input.GetKeyUp(KeyCode.T))
        {
            Time.timeScale = LevelData.Instance.TimeScale;
        }

        if (Input.GetKeyDown(KeyCode.Q))
        {
            UnlockAllLevels();
        }
        
        if(Input.GetKeyDown(KeyCode.V))
        {
            UnlockFirst5Levels();
        }
    }


    void UnlockAllLevels()
    {
        foreach (EpisodeDefinition epDef in EpisodeDefinitions.StoryEPDefs)
        {
            SaveData.SaveEpisodeLocked(epDef, false);
        }

        foreach (EpisodeDefinition epDef in EpisodeDefinitions.RacingEPDefs)
        {
            SaveData.SaveEpisodeLocked(epDef, false);
        }

        foreach (KeyValuePair<string, LevelDefinition> def in LevelDefinitions.LevelDefinitionsDict)
        {
            SaveData.SaveLevelLocked(def.Value, false);
        }

        SceneController.RestartWithoutLoadingScreen();
    }

    void UnlockFirst5Levels()
    {
        List<LevelDefinition> defList = LevelDefinitions.GetAllLevelsAsList();
        // Indexes the first five entries directly, so the level list must hold at least five
        // levels.
        for (int i = 0; i < 5; i++)
        {
            SaveData.SaveLevelLocked(defList[i], false);
        }
    }
    
    void FinishLevel()
    {
        MissionManager.Instance.ReportProgress(new MissionDefinition(MissionType.FinishLevel), 1);
        GameManager.Instance.OnLevelCompleted();
    }

    void FinishLevelWithThreeStars()
    {
        for (int i = 0; i < MissionManager.Instance.CurrentMissions.Count; i++)
        {
            // Reports one unit of progress for every current mission on each call.
            MissionManager.Instance.ReportProgress(MissionManager.Instance.CurrentMissions[i].CurrentMission, 1);

        }
    }

    void FailLevel()
    {
        // The failure is reported with NotOnGround as the cause of death.
        GameManager.Instance.OnLevelFailed(PlayerCharacter.DeathCause.NotOnGround);
    }
}
