using UnityEngine;

/// <summary>
/// Explosion of a broken object. The owner is switched off right after Play, so the effect leaves
/// its owner and plays its particles and sound where it stands.
/// </summary>
public class ExplosionEffect : MonoBehaviour
{
    public AudioClipData m_explosionAudio;

    public void Play()
    {
        transform.parent = null;

        ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particles.Length; i++)
        {
            particles[i].Play();
        }

        if (m_explosionAudio.IsValid)
        {
            SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_explosionAudio, transform.position, false);
        }
    }
}
