/*
 * Initialize stores the LevelDefinition and shows its lock overlay and star count from SaveData,
 * and Start wires the button's click to Play. Play reads the save again instead of trusting what
 * Initialize showed, and stops on a locked level. Otherwise it sets GameManager.CurrentLevel
 * before loading that level's scene behind the loading screen.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts its level when clicked, unless the save still has the level locked.
/// </summary>
[RequireComponent(typeof(Button))]
public class LevelButton : MonoBehaviour
{
    public Text m_starsText;
    public GameObject m_lockedContent;

    public LevelDefinition LevelDefinition { get; private set; }

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(Play);
    }

    public void Initialize(LevelDefinition levelDef)
    {
        LevelDefinition = levelDef;

        SaveData.LevelSaveData data = SaveData.GetLevelSaveData(levelDef);
        m_lockedContent.SetActive(data.Locked);
        m_starsText.text = data.StarsAchieved.ToString();
    }

    void Play()
    {
        if (SaveData.GetLevelSaveData(LevelDefinition).Locked)
        {
            return;
        }

        GameManager.CurrentLevel = LevelDefinition;
        SceneController.LoadSceneWithLoadingScreen(LevelDefinition.Scene);
    }
}
