/*
 * Static helpers switch scenes, either directly through SceneManager or through a LoadingScreen
 * prefab instantiated from Resources, and each one first sets Time.timeScale back to 1. The
 * restart variants reload the active scene by its name, and WipeProgressAndRestart deletes every
 * PlayerPrefs key before it loads the scene named by InitSceneName.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneController : MonoBehaviour
{
    public static string InitSceneName = "Init";
    
    public static void LoadSceneWithLoadingScreen(string scene)
    {
        // Time.timeScale is global and survives a scene load, so a paused or slowed value would
        // otherwise carry into the next scene.
        ResetTimeScale();

        GameObject loadingScreen = Instantiate(Resources.Load("LoadingScreen") as GameObject);
        loadingScreen.GetComponent<LoadingScreen>().StartLoad(scene);
    }

    public static void LoadSceneWithoutLoadingScreen(string scene)
    {
        ResetTimeScale();

        SceneManager.LoadScene(scene);
    }

    public static void RestartWithLoadingScreen()
    {
        ResetTimeScale();

        GameObject loadingScreen = Instantiate(Resources.Load("LoadingScreen") as GameObject);
        loadingScreen.GetComponent<LoadingScreen>().StartLoad(SceneManager.GetActiveScene().name);
    }

    public static void RestartWithoutLoadingScreen()
    {
        ResetTimeScale();

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public static void LoadMainMenu()
    {
        LoadSceneWithLoadingScreen("MainMenu");
    }

    private static void ResetTimeScale()
    {
        Time.timeScale = 1.0f;
    }

    public static void WipeProgressAndRestart()
    {
        ResetTimeScale();

        PlayerPrefs.DeleteAll();
        SceneManager.LoadScene(InitSceneName);
    }
}
