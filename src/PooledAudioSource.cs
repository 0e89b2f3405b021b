using UnityEngine;

/// <summary>
/// One AudioSource of AudioManager's pool; in use while its clip plays.
/// </summary>
public class PooledAudioSource : MonoBehaviour
{
    public AudioSource ASource;

    public bool InUse { get; private set; }

    float m_timeLeft;

    public void OnPlay(float seconds)
    {
        InUse = true;
        m_timeLeft = seconds;
    }

    void Update()
    {
        if (!InUse)
            return;

        // Audio is not slowed by the time scale. A source stopped by its caller (a loop has no end)
        // is free again at once.
        m_timeLeft -= Time.unscaledDeltaTime;
        if (m_timeLeft <= 0.0f || !ASource.isPlaying)
            InUse = false;
    }
}
