/// <summary>
/// Walking on a story level, or driving on a racing track.
/// </summary>
public enum GameMode
{
    Walking,
    Racing
}
