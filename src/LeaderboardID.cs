/// <summary>
/// Leaderboards of the racing tracks, one per racing episode; story levels have None.
/// </summary>
public static class LeaderboardID
{
    public enum ID
    {
        None,
        RacingKitchen,
        RacingYard,
        RacingGym
    }
}
