using UnityEngine;

/// <summary>
/// Plays the boss body's animations: walking, squished by the hammer, shaking before the hit.
/// </summary>
public class EnemyBossController : MonoBehaviour
{
    public Animation m_animation;
    public AnimationClip m_clipWalk, m_clipSquish, m_clipShake;

    public void Walk()
    {
        m_animation.CrossFade(m_clipWalk.name, 0.2f);
    }

    public void Squish()
    {
        m_animation.CrossFade(m_clipSquish.name, 0.1f);
    }

    public void Shake()
    {
        m_animation.CrossFade(m_clipShake.name, 0.2f);
    }
}
