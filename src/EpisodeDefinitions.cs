/*
 * Static tables of story and racing episodes, looked up by enum and used to check unlock order
 * against save data. Each enum value is cast straight to an array position, so the order of each
 * enum must match its table. Index values in the tables start at 1, while array positions start at
 * 0.
 */
using UnityEngine;

public static class EpisodeDefinitions
{
    public static EpisodeDefinition GetStoryEpisodeDefinition(StoryEpisodeID ep)
    {
        return StoryEPDefs[(int)ep];
    }

    public static EpisodeDefinition GetRacingEpisodeDefinition(RacingEpisodeID ep)
    {
        return RacingEPDefs[(int)ep];
    }

    public static EpisodeDefinition GetChallengeEpisodeDefinition()
    {
        // Each call builds a new instance whose Index is 0.
        return new EpisodeDefinition("Challenges");//hard-coded because there's only one challenge episode
    }

    public enum StoryEpisodeID
    {
        KitchenI,
        KitchenII,
        KitchenBoss,
        BackyardI,
        BackyardII,
        BackyardBoss,
        GymI,
        GymII,
        GymBoss,
        DrivewayI,
        DrivewayII,
        DrivewayBoss,
    }

    //return true when the passed epDef's previous episode is locked
    //but only if there is a previous episode
    public static bool IsPreviousStoryEpisodeLocked(EpisodeDefinition epDef)
    {
        // The previous episode sits at array position Index - 2. For Index 3 that is
        // StoryEPDefs[1], the episode with Index 2; Index 1 has no predecessor and returns false.
        return (epDef.Index > 1) && (SaveData.GetEpisodeSaveData(StoryEPDefs[epDef.Index - 2]).Locked);
    }

    public static bool IsPreviousRacingEpisodeLocked(EpisodeDefinition epDef)
    {
        // The same rule as the story check, applied to RacingEPDefs.
        return (epDef.Index > 1) && (SaveData.GetEpisodeSaveData(RacingEPDefs[epDef.Index - 2]).Locked);
    }

    public enum RacingEpisodeID
    {
        RacingKitchen,
        RacingYard,
        RacingGym
    }

    /// <summary>
    /// StarsRequired rises through the table, starting from 0 for the first episode.
    /// </summary>
    public static EpisodeDefinition[] StoryEPDefs = new EpisodeDefinition[]
    {
        new EpisodeDefinition(1, "厨房探险", EpisodeDefinition.EpisodeType.Levels, 0),
        new EpisodeDefinition(2, "肮脏的盘子", EpisodeDefinition.EpisodeType.Levels, 8),
        new EpisodeDefinition(3, "精英：疯狂锤子!", EpisodeDefinition.EpisodeType.Boss, 20),
        new EpisodeDefinition(4, "院子里有麻烦", EpisodeDefinition.EpisodeType.Levels, 22),
        new EpisodeDefinition(5, "烧烤狂潮", EpisodeDefinition.EpisodeType.Levels, 32),
        new EpisodeDefinition(6, "精英：葡萄酒和奶酪!", EpisodeDefinition.EpisodeType.Boss, 42),
        new EpisodeDefinition(7, "超级健身兄弟", EpisodeDefinition.EpisodeType.Levels, 44),
        new EpisodeDefinition(8, "自由重量", EpisodeDefinition.EpisodeType.Levels, 60),
        new EpisodeDefinition(9, "精英：铁窗!", EpisodeDefinition.EpisodeType.Boss, 73),
        new EpisodeDefinition(10, "人行道", EpisodeDefinition.EpisodeType.Levels, 83),
        new EpisodeDefinition(11, "繁忙的城镇", EpisodeDefinition.EpisodeType.Levels, 102),
        new EpisodeDefinition(12, "精英：轮子", EpisodeDefinition.EpisodeType.Boss, 120)
    };

    public static EpisodeDefinition[] RacingEPDefs = new EpisodeDefinition[]
   {
        new EpisodeDefinition(1, "厨房拉力赛", EpisodeDefinition.EpisodeType.Racing, 10),
        new EpisodeDefinition(2, "外围比赛", EpisodeDefinition.EpisodeType.Racing, 30),
        new EpisodeDefinition(3, "健身房跑步", EpisodeDefinition.EpisodeType.Racing, 50)
   };
}
