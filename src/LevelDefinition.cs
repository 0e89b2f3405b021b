/// <summary>
/// One level: the scene it is played in, its missions (one star each) and its leaderboard.
/// </summary>
public class LevelDefinition
{
    public string Scene;
    public MissionDefinition[] Missions;
    public LeaderboardID.ID LeaderID;

    public LevelDefinition(string scene)
    {
        Scene = scene;
    }
}
