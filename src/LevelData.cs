using UnityEngine;

/// <summary>
/// Settings of one level scene: its time scale, audio, intro camera sequence and walking speed floor.
/// </summary>
public class LevelData : SingletonBehaviour<LevelData>
{
    #region Inspector

    public float TimeScale = 1.0f;

    [Header("Audio:")]
    public AudioClipData LevelStartClip;
    public AudioClipData BackgroundAmbient;
    public AudioClipData BackgroundTrack;

    [Header("Intro camera:")]
    public CameraEventSequence StartCameraEventSequence;
    public float StartCameraSpeed = 0.5f;

    [Header("Player:")]
    // The saved walking speed is raised to this at level start.
    public float RotationSpeedMinimum = 230.0f;

    #endregion Inspector
}
