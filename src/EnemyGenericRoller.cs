/*
 * Plays an enemy's roller animation once after attackDelay seconds and ties its animation events
 * to sound and particles. A GenericAnimationProxy in the children raises Action02 for the
 * pre-attack sound and Action03 for the attack sound and particle burst; OnEnable subscribes to
 * these and OnDisable removes them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class EnemyGenericRoller : MonoBehaviour
{
    public AudioClipData m_preAttackClip;
    public AudioClipData m_attackClip;

    public ParticleSystem m_attackParticle;

    private GenericAnimationProxy m_animProxy;

    public float attackDelay;

    public Animation rollerAnimation;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(WaitBeforeAnimation());
    }

    IEnumerator WaitBeforeAnimation()
    {
        yield return new WaitForSeconds(attackDelay);

        rollerAnimation.Play();
    }

    void OnEnable()
    {
        // The proxy must exist among the children, and OnDisable unsubscribes from the same
        // instance.
        m_animProxy = GetComponentInChildren<GenericAnimationProxy>();

        m_animProxy.OnAction02 += PreAttackSound;
        m_animProxy.OnAction03 += AttackSound;
    }
    void OnDisable()
    {
        m_animProxy.OnAction02 -= PreAttackSound;
        m_animProxy.OnAction03 -= AttackSound;
    }


    void PreAttackSound()
    {
        if (m_preAttackClip != null)
            AudioManager.Instance.PlaySFX(m_preAttackClip, transform.position, false);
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
