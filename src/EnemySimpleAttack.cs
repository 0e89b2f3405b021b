/*
 * Repeats an attack animation on a timer and kills the player if they stand near a death point
 * when the animation signals the hit. Sequence idles, waits, plays the attack clip until it
 * finishes, then starts itself again. A child GenericAnimationProxy passes on animation events:
 * Action01 runs CheckDeath, while Action02 and Action03 play the sounds and the attack particles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class EnemySimpleAttack : MonoBehaviour
{
    public Transform m_deathPoint;
    public Transform[] m_extraDeathPoints;
    public float m_deathRadius = 1.0f;

    public float m_attackInterval, m_delayBeforeFirstAttack;

    public Animation m_animator;
    public AnimationClip m_clipIdle, m_clipAttack;

    public PlayerCharacter.DeathCause m_deathCause;

    private GenericAnimationProxy m_animProxy;

    public AudioClipData m_preAttackClip;
    public AudioClipData m_attackClip;

    public ParticleSystem m_attackParticle;

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        if (m_deathPoint)
            Gizmos.DrawWireSphere(m_deathPoint.position, m_deathRadius);
        if(m_extraDeathPoints != null && m_extraDeathPoints.Length >= 0)
        {
            for(int i = 0; i < m_extraDeathPoints.Length; i++)
            {
                Gizmos.DrawWireSphere(m_extraDeathPoints[i].position, m_deathRadius);
            }
        }
    }

    void Start()
    {
        StartCoroutine(Sequence());
    }

    void OnEnable()
    {
        m_animProxy = GetComponentInChildren<GenericAnimationProxy>();

        m_animProxy.OnAction01 += CheckDeath;
        m_animProxy.OnAction02 += PreAttackSound;
        m_animProxy.OnAction03 += AttackSound;
    }
    void OnDisable()
    {
        m_animProxy.OnAction01 -= CheckDeath;
        m_animProxy.OnAction02 -= PreAttackSound;
        m_animProxy.OnAction03 -= AttackSound;
    }

    IEnumerator Sequence()
    {
        if (m_clipIdle)
            CrossFade(m_clipIdle);

        // With interval 3 and first delay 2, the first attack starts after 5 seconds. Later
        // attacks start 3 seconds after the previous clip ends, because the delay is zeroed below.
        yield return new WaitForSeconds(m_attackInterval + m_delayBeforeFirstAttack);

        CrossFade(m_clipAttack);

        while (m_animator.isPlaying)
            yield return null;

        m_delayBeforeFirstAttack = 0;
        StartCoroutine(Sequence());
    }

    public void CheckDeath()
    {
        float dist = (PlayerCharacter.Instance.transform.position - m_deathPoint.transform.position).magnitude;

        if (dist <= m_deathRadius)
            PlayerCharacter.Instance.Die(m_deathCause);

        // Each extra point uses the same radius, so Die can be called more than once when the
        // player is inside several points.
        for (int i = 0; i < m_extraDeathPoints.Length; i++)
        {
            dist = (PlayerCharacter.Instance.transform.position - m_extraDeathPoints[i].transform.position).magnitude;

            if (dist <= m_deathRadius)
                PlayerCharacter.Instance.Die(m_deathCause);
        }
    }
    void CrossFade(AnimationClip clip, float fadeTime = 0.2f)
    {
        m_animator.CrossFade(clip.name, fadeTime);
    }

    void PreAttackSound()
    {
        if (m_preAttackClip != null)
            AudioManager.Instance.PlaySFX(m_preAttackClip, transform, false);
    }

    void AttackSound()
    {
        if (m_attackClip != null)
            AudioManager.Instance.PlaySFX(m_attackClip, transform.position, false);

        if (m_attackParticle != null)
        {
            m_attackParticle.Play();
        }
    }
}
