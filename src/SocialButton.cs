/*
 * Wires its Button's click to one SocialManager call chosen by m_type: the achievements view, the
 * general leaderboard view, or the leaderboard whose id comes from
 * GameManager.CurrentLevel.LeaderID, read at click time.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class SocialButton : MonoBehaviour
{
    public enum Type
    {
        Achievements,
        Leaderboards,
        SpecificLeaderboard
    }

    public Type m_type;
	
	void Start ()
    {
        GetComponent<Button>().onClick.AddListener(Open);
	}

    void Open()
    {
        if (m_type == Type.Achievements)
        {
            SingletonBehaviour<SocialManager>.Instance.ShowAchievementsUI();
        }
        else if (m_type == Type.Leaderboards)
        {
            SingletonBehaviour<SocialManager>.Instance.ShowLeaderboardUI();
        }
        else if (m_type == Type.SpecificLeaderboard)
        {
            SingletonBehaviour<SocialManager>.Instance.ShowLeaderboardUI(GameManager.CurrentLevel.LeaderID);
        }
    }
}
