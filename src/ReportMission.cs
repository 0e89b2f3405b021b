using UnityEngine;

// This is for reporting mission progress from the animation
public class ReportMission : MonoBehaviour
{
    public MissionType m_missionType;
    public MissionSubType m_missionSubType;

    public int m_count;

    public void ReportProgress()
    {
		// Only type, subtype and count come from the inspector. The other definition arguments are
		// fixed at 0 and 1f.
		SingletonBehaviour<MissionManager>.Instance.ReportProgress(new MissionDefinition(m_missionType, m_missionSubType, 0, 1f), m_count);
    }
}
