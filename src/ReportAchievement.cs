/*
 * Reports an achievement at progress 100.0, from the serialized ID or, through the static
 * DoReport, for any ID.
 */
using UnityEngine;

public class ReportAchievement : MonoBehaviour
{
    public AchievementID.ID m_id;

    public void ReportProgress()
    {
        DoReport(m_id);
    }

    public static void DoReport(AchievementID.ID id)
    {
        SocialManager.ReportProgress(AchievementID.GetPlatformSpecificID(id), 100.0);
    }
}
