using UnityEngine;

public static class AchievementID
{
    /// <summary>
    /// you need to fill in your platform specific ids
    /// </summary>
    public static readonly string[] AchievementIDs = {
        "ACHIEVEMENT_ID_WITNESS_WIENER", // IOS_ID_WitnessWiener
        "ACHIEVEMENT_ID_ITS_A_TRAP", // IOS_ID_ItsATrap
        "ACHIEVEMENT_ID_TOASTY", // IOS_ID_Toasty
        "ACHIEVEMENT_ID_IM_FINE", // IOS_ID_ImFine
        "ACHIEVEMENT_ID_OUCH", // IOS_ID_Ouch
        "ACHIEVEMENT_ID_SPLAT", // IOS_ID_Splat
        "ACHIEVEMENT_ID_WHAT_IS_THAT", // IOS_ID_WhatIsThat
        "ACHIEVEMENT_ID_KICK_IT", // IOS_ID_KickIt
    };

    public enum ID
    {
        WitnessWiener,
        ItsATrap,
        Toasty,
        ImFine,
        Ouch,
        Splat,
        WhatIsThat,
        KickIt,
    }

    /// <summary>
    /// you can leave this alone.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static string GetPlatformSpecificID(ID id)
    {
        return AchievementIDs[(int)id];
    }
}
