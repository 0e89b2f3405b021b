/*
 * Pauses a level and leaves it from the pause screen. Open shows the page, flags GameManager as
 * paused and freezes time. Resume restores the level's own time scale. Restart and GoToMenus clear
 * the pause, reset the time scale to 1 and may show a skippable ad before loading the next scene.
 */
using UnityEngine;

public class PausePage : MonoBehaviour 
{
    public GameObject m_content;
    public GameObject[] m_challengeContent, m_regularContent;

    public void Open()
    {
        m_content.SetActive(true);
        GameManager.Paused = true;
        // Only the regular content is switched on; the challenge content is left as it is.
        SetObjectsInArray (m_regularContent, true);
        Time.timeScale = 0;
    }

    public void Resume()
    {
        GameManager.Paused = false;
        // Restores the time scale from LevelData rather than 1, so a level with its own time scale
        // keeps it.
        Time.timeScale = SingletonBehaviour<LevelData>.Instance.TimeScale;
        m_content.SetActive(false);
    }

    public void Restart()
    {
        GameManager.Paused = false;
        // Time.timeScale is global and carries across scene loads, so it is reset before
        // restarting.
        Time.timeScale = 1;
        CheckAdRequirement ();
        SceneController.RestartWithLoadingScreen();
    }

    public void GoToMenus()
    {
        Debug.Log("返回主界面-------------");
        AdsManagerInfo.Instance.AddInsertScreenAds(() => { }, "1");
        AdsManagerInfo.Instance.PlayAdsVideo(() => { }, "game");
        GameManager.Paused = false;
        LevelSelection.ReturningWithoutCompletion = true;
        Time.timeScale = 1;
        CheckAdRequirement ();
        SceneController.LoadMainMenu();
    }

    private void CheckAdRequirement()
    {
        if (AdManager.ShouldShowSkippableVideoAd())
        {
            AdManager.ShowSkippableVideoAd();
        }
    }
	
    private void SetObjectsInArray(GameObject[] array, bool active)
    {
        for(int i = 0; i < array.Length; i += 1)
        {
            array[i].SetActive(active);
        }
    }
}
