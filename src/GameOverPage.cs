using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The page at the end of a play, completed or failed: the level's mission results, a screenshot,
/// a rewarded-ad button, restart and menu.
/// </summary>
public class GameOverPage : MonoBehaviour
{
    #region Inspector

    public GameObject m_content;
    public GameObject m_completedContent;
    public GameObject m_failedContent;
    public MissionUIItem[] m_missionItems;
    public Image m_screenshot;
    public GameObject m_rewardedAdButton;

    #endregion Inspector

    bool m_completed;

    public void Open(bool completed)
    {
        m_completed = completed;
        m_content.SetActive(true);
        m_completedContent.SetActive(completed);
        m_failedContent.SetActive(!completed);

        // One item per mission of the level; items without a mission are hidden.
        List<MissionManager.MissionPair> missions = SingletonBehaviour<MissionManager>.Instance.CurrentMissions;
        for (int i = 0; i < m_missionItems.Length; i++)
        {
            bool used = i < missions.Count;
            m_missionItems[i].gameObject.SetActive(used);
            if (!used)
                continue;

            MissionManager.MissionPair mission = missions[i];
            m_missionItems[i].Initialize(mission.InitialMission, mission.Completed);
            m_missionItems[i].UpdateTexts(mission.Completed ? mission.InitialMission.Count : mission.CurrentMission.Count);
        }
    }

    public void SetScreenshot(Sprite screenshot)
    {
        m_screenshot.sprite = screenshot;
    }

    public void OnRewardedSuccess()
    {
        // One reward per level end.
        m_rewardedAdButton.SetActive(false);
    }

    // Button handler
    public void Restart()
    {
        SceneController.RestartWithLoadingScreen();
    }

    // Button handler
    public void GoToMenus()
    {
        LevelSelection.ReturningWithoutCompletion = !m_completed;
        SceneController.LoadMainMenu();
    }
}
