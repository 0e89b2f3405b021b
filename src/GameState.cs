/// <summary>
/// Where a level stands: what the player, camera and level objects may do.
/// </summary>
public enum GameState
{
    Menu,
    WaitingForStart,
    Ingame,
    InCutscene,
    WaitingForRevive,
    LevelEnd
}
