using UnityEngine;

/// <summary>
/// The game's start in the Init scene, beside the persistent managers (CharacterLibrary and
/// TimeManager among them, whose Awake must have run): first-launch unlocks, the spin timer from
/// the save, then the main menu.
/// </summary>
public class GameInit : MonoBehaviour
{
    void Start()
    {
        SaveData.UnlockFirstAssets();
        SpinnerTimer.InitializeTime();
        SceneController.LoadSceneWithoutLoadingScreen("MainMenu");
    }
}
