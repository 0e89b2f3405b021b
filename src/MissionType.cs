/// <summary>
/// The names are part of saved keys (SaveData joins the type's name into each mission key), so
/// renaming one loses saved progress.
/// </summary>
public enum MissionType
{
    Collect,
    Defeat,
    Rescue,
    Find,
    Physics,
    Dash,
    Custom,
    FinishLevel
}
