/*
 * Counts trigger entries by triggerable objects whose identifier is 55, and reports custom mission
 * progress on the third entry and on each one after it.
 */
using UnityEngine;

public class PuzzleDryRoom : MonoBehaviour
{
    private int m_paperRollsDropped = 0;
    private int m_triggerID = 55;
    private int m_paperRollsNeeded = 3;

    void OnTriggerEnter(Collider col)
    {
        TriggerableObject to = col.GetComponent<TriggerableObject>();
        if (to == null)
        {
            return;
        }

        if (to.m_identifierIndex == m_triggerID)
        {
            ReportMissionProgress();
        }
    }

    private void ReportMissionProgress()
    {
        // Entries are not tracked per object, so the same object re-entering counts again.
        m_paperRollsDropped++;

        if(m_paperRollsDropped >= m_paperRollsNeeded)
        {
            MissionManager.Instance.ReportProgress(new MissionDefinition(MissionType.Custom, MissionSubType.Custom_DryRoom), 1);
        }
    }
}
