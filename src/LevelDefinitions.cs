using System.Collections.Generic;

/// <summary>
/// The game's levels by scene name, for every episode of EpisodeDefinitions. Story levels are
/// "Ep001Level001" and on, with three missions each, so each is worth three stars: five levels in a
/// levels episode and one in a boss episode give 129 stars before the last episode, which needs
/// 120. Racing tracks are "RacingEp001Level001" and on, the challenge level "ChallengeLevel001".
/// </summary>
public static class LevelDefinitions
{
    private const int m_levelsPerEpisode = 5;
    private const int m_sugarCubesToCollect = 3;

    public static Dictionary<string, LevelDefinition> LevelDefinitionsDict = new Dictionary<string, LevelDefinition>();

    private static List<LevelDefinition> m_allLevels = new List<LevelDefinition>();
    private static List<LevelDefinition> m_storyLevels = new List<LevelDefinition>();
    // Keyed by episode name: story and racing episodes share their indices.
    private static Dictionary<string, List<LevelDefinition>> m_episodeLevels = new Dictionary<string, List<LevelDefinition>>();

    static LevelDefinitions()
    {
        foreach (EpisodeDefinition ep in EpisodeDefinitions.StoryEPDefs)
        {
            bool boss = ep.Type == EpisodeDefinition.EpisodeType.Boss;
            int levelCount = boss ? 1 : m_levelsPerEpisode;
            for (int i = 1; i <= levelCount; i++)
            {
                LevelDefinition level = new LevelDefinition(string.Format("Ep{0:000}Level{1:000}", ep.Index, i));
                level.Missions = new MissionDefinition[]
                {
                    new MissionDefinition(MissionType.FinishLevel),
                    new MissionDefinition(MissionType.Collect, MissionSubType.Collectible_SugarCube, m_sugarCubesToCollect),
                    boss ? new MissionDefinition(MissionType.Defeat, MissionSubType.Defeat_Boss)
                         : new MissionDefinition(MissionType.Dash, MissionSubType.Dash_CoffeeCup, 1)
                };
                AddLevel(ep, level);
                m_storyLevels.Add(level);
            }
        }

        // The second level holds the hammer boss beside its dash object: the boss takes the sugar cubes' place.
        LevelDefinitionsDict["Ep001Level002"].Missions[1] = new MissionDefinition(MissionType.Defeat, MissionSubType.Defeat_Boss);

        foreach (EpisodeDefinition ep in EpisodeDefinitions.RacingEPDefs)
        {
            LevelDefinition track = new LevelDefinition(string.Format("RacingEp{0:000}Level001", ep.Index));
            track.LeaderID = LeaderboardID.ID.RacingKitchen + (ep.Index - 1);
            AddLevel(ep, track);
        }

        AddLevel(EpisodeDefinitions.GetChallengeEpisodeDefinition(), new LevelDefinition("ChallengeLevel001"));
    }

    private static void AddLevel(EpisodeDefinition ep, LevelDefinition level)
    {
        if (!m_episodeLevels.ContainsKey(ep.Name))
        {
            m_episodeLevels[ep.Name] = new List<LevelDefinition>();
        }
        m_episodeLevels[ep.Name].Add(level);
        m_allLevels.Add(level);
        LevelDefinitionsDict[level.Scene] = level;
    }

    public static List<LevelDefinition> GetAllLevelsAsList()
    {
        return m_allLevels;
    }

    public static List<LevelDefinition> GetStoryLevelsAsList()
    {
        return m_storyLevels;
    }

    public static int GetStoryLevelCount()
    {
        return m_storyLevels.Count;
    }

    public static List<LevelDefinition> GetLevelDefinitionsFromEpisode(EpisodeDefinition ep)
    {
        return m_episodeLevels[ep.Name];
    }
}
