/*
 * Persistent singleton whose static report methods and instance achievement and leaderboard
 * methods have empty bodies, so every call returns without effect.
 */
using UnityEngine;

public class SocialManager : SingletonBehaviour<SocialManager>
{
    void Start()
    {
        DontDestroyOnLoad(this);
    }

    public static void ReportProgress(string id, double progress)
    {
    }

    public static void ReportHighscore(string id, long score)
    {
    }

    public void ShowAchievementsUI()
    {
    }

    public void ShowLeaderboardUI()
    {
    }

    public void ShowLeaderboardUI(LeaderboardID.ID id)
    {
    }
}
