/*
 * Fills two UI texts once when the object starts: stars earned from save data, and the possible
 * maximum of three stars per story level.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarsIndicator : MonoBehaviour
{
    [SerializeField]
    public Text m_currentStarsText;
    [SerializeField]
    public Text m_maxStarsText;

    void Start()
    {
        ShowMaxStars();
    }

    void ShowMaxStars()
    {
        m_currentStarsText.text = SaveData.GetStarCount().ToString();
        // The maximum is three per story level, so 10 story levels show "30".
        m_maxStarsText.text = ((LevelDefinitions.GetStoryLevelCount()) * 3).ToString();
    }
}
