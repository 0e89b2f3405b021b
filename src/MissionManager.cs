/*
 * Tracks the current level's mission progress for the scene. Awake pairs each level mission with a
 * working copy whose count starts at zero, and reads any saved completion. ReportProgress finds a
 * pair by type and sub type and advances it through UpdateMission. UpdateMission saves completion,
 * hides matching mission stars and raises OnMissionUpdated. SaveStars turns the number of
 * completed missions into the level's stored star count.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MissionManager : SingletonBehaviour<MissionManager>
{
    /// <summary>
    /// Raised after every accepted progress report, not only on completion; the bool is false for
    /// FinishLevel missions.
    /// </summary>
    public static System.Action<MissionPair, bool> OnMissionUpdated; // bool tells sound or not.
    /// <summary>
    /// Empty when there is no current level or it has no missions; otherwise holds one pair per
    /// level mission, in the level's order.
    /// </summary>
    public List<MissionPair> CurrentMissions { get; private set; }

    public GameObject m_missionStarPrefab;
    /// <summary>
    /// Stars registered by CreateMissionStar, which UpdateStars hides once their mission is
    /// complete.
    /// </summary>
    private List<MissionStar> m_missionStars = new List<MissionStar>();
    /// <summary>
    /// InitialMission holds the target count; CurrentMission is a separate copy whose Count is the
    /// progress so far.
    /// </summary>
    public class MissionPair
    {
        public MissionDefinition InitialMission;
        public MissionDefinition CurrentMission;
        public bool Completed;
    }

    public override void Awake()
    {
        // The list is created before the early returns, so the other methods can loop over it even
        // when no level is loaded.
        base.Awake();

        CurrentMissions = new List<MissionPair>();
        if (GameManager.CurrentLevel == null)
        {
            return;
        }
        MissionDefinition[] missions = GameManager.CurrentLevel.Missions;
        if (missions == null)
        {
            return;
        }

        for(int i = 0; i < missions.Length; i += 1)
        {
            MissionPair mPair = new MissionPair();
            mPair.InitialMission = missions[i];
            // The copy is built with the target count, so its Text and ShowCount match the
            // original; only afterwards is Count reset to the starting progress of 0.
            mPair.CurrentMission = GetDuplicateMissionDefinition(missions[i]);
            mPair.CurrentMission.Count = 0;

            // set completion values  
            mPair.Completed = SaveData.IsMissionCompleted (GameManager.CurrentLevel, mPair.CurrentMission);

            // A mission already saved as completed starts with Completed true, so UpdateMission
            // ignores progress on it during this run.
            CurrentMissions.Add(mPair);
        } 
    }

    public MissionDefinition GetDuplicateMissionDefinition(MissionDefinition def)
    {
        // Rebuilds the definition through the constructor, so derived fields are recomputed and
        // the icon scale falls back to 1 unless the type or sub type sets one.
        return new MissionDefinition(def.Type, def.SubType, def.Count);
    }
	
    public void ReportProgress(MissionDefinition mDef, int addCount = 1)
    {
        // Reports for missions that are not in this level are ignored; the first pair with a
        // matching type and sub type is used, so duplicate missions share one pair.
        if (GetCurrentMissionPair(mDef) == null)
        {
            return;
        }
        UpdateMission (GetCurrentMissionPair(mDef), addCount);
    }

    // for reporting star count when the leve finishes.
    public void SaveStars()
    {
        // count completed missions.
        int starCount = 0;
        // A mission counts as a star if it is completed now or was saved as completed before.
        for (int i = 0; i < CurrentMissions.Count; i ++)
        {
            if (CurrentMissions[i].Completed || SaveData.IsMissionCompleted(GameManager.CurrentLevel, CurrentMissions[i].CurrentMission))
            {
                starCount ++;
            }
        }
        int missionStarAmountPrev = SaveData.GetLevelSaveData (GameManager.CurrentLevel).StarsAchieved;
        // Saves only when the new count is not lower than the stored stars; for example, with 2
        // stored, a result of 1 keeps 2 and a result of 3 saves 3.
        if (starCount >= missionStarAmountPrev)
        {
            SaveData.SaveLevelData (GameManager.CurrentLevel, starCount);
        }
    }

    private void UpdateMission(MissionPair mPair, int addCount = 1)
    {
        if (mPair.Completed) // don't try to set count if mission is already completed.
        {
            return;
        }
        // With a target of 3, three reports of 1 take the count to 1, 2 and 3, and the third sets
        // Completed; a target of 0 completes on the first report.
        mPair.CurrentMission.Count = mPair.CurrentMission.Count + addCount;
        mPair.Completed = mPair.CurrentMission.Count >= mPair.InitialMission.Count;
        if (mPair.Completed)
        {
            // Saves the original definition, not the working copy that holds the progress count.
            SaveData.SaveLevelMissionCompleted (GameManager.CurrentLevel, mPair.InitialMission);
        }

        // Star visuals are updated before listeners are told of the change.
        UpdateStars();
        if (OnMissionUpdated != null) // for mission ui, send a bool for mission completed sound.
        {
            bool playMissionSound = true;
            if (mPair.CurrentMission.Type == MissionType.FinishLevel)
            {
                playMissionSound = false;
            }
            
            OnMissionUpdated(mPair, playMissionSound);
        }
    }

    private MissionPair GetCurrentMissionPair(MissionDefinition mDef)
    {
        for(int i = 0; i < CurrentMissions.Count; i += 1)
        {
            MissionDefinition m = CurrentMissions [i].InitialMission;
            if (m.Type == mDef.Type && m.SubType == mDef.SubType)
            {
                return CurrentMissions [i];
            }
        }
        return null;
    }

    public bool IsValidForMissionStar(MissionType mType, MissionSubType subType)
    {
        // Uses the first matching pair and returns true only while it is incomplete; a mission
        // that is not in the level returns false.
        for (int i = 0; i < CurrentMissions.Count; i += 1)
        {
            MissionPair c = CurrentMissions [i];
            if (c.CurrentMission.Type == mType && c.CurrentMission.SubType == subType)
            {
                return ! c.Completed;
            }
        }
        return false;
    }

    public GameObject CreateMissionStar(MissionType mType, MissionSubType sType)
    {
        GameObject star = Instantiate(m_missionStarPrefab, transform.position, m_missionStarPrefab.transform.rotation);
        MissionStar mStar = star.GetComponent<MissionStar>();
        mStar.SetMission(mType, sType);
        // Registering the star lets UpdateStars hide it later; stars are never removed from this
        // list.
        m_missionStars.Add(mStar);
        return star;
    }

    // to update star visuals when mission updated. called from mission updated method as well.
    private void UpdateStars()
    {
        // Compares every mission with every star; this runs only from UpdateMission, so a star is
        // hidden at the next progress report after its mission completes.
        for (int iM= 0; iM < CurrentMissions.Count; iM ++)
        {
            MissionPair currentMission = CurrentMissions[iM];
            for (int iS = 0; iS < m_missionStars.Count; iS ++)
            {
                MissionStar mStar = m_missionStars[iS];
                if (currentMission.CurrentMission.Type == mStar.MissionType &&
                   currentMission.CurrentMission.SubType == mStar.MissionSubType &&
                   currentMission.Completed)
                {
                    mStar.Hide();
                }
            }
        }
    }
}
