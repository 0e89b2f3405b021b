/*
 * Runs a water-jet hazard that sphere-casts from a nozzle ten times a second, kills the player
 * when the jet reaches them in game, and trims the stream's particles to end at the first solid
 * surface hit. A splash object is placed at that point. The Start coroutine keeps polling while
 * isAlive is true. Stop clears that flag, which ends the loop after its current wait, and then
 * runs a delayed shutdown of the animation, the sound and a set of objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sprinkler : MonoBehaviour
{

    [SerializeField]
    public GameObject m_nozzle1;
    [SerializeField]
    public GameObject m_streamSplash;


    [SerializeField]
    public ParticleSystem m_waterParticleSystem;
    private ParticleSystem.Particle[] m_Particles;

    public PlayerCharacter.DeathCause m_causeOfDeath;
    public Animation m_sprinklerAnimation;
    public Animation m_sprinklerHeadAnimation;
    public AnimationClip m_sprinklerHeadAnimationClipDie;
    bool isAlive = true;
    public AudioSource m_sprinklerAudioSource;
    public GameObject[] m_objectsToHideOnStop;
    public LayerMask m_LayerMask;

    IEnumerator Start()
    {
        while (isAlive)
        {
            // The cast is a sphere of radius 2.1 along the nozzle's forward axis, up to 50 units,
            // limited to m_LayerMask. When nothing is hit, this pass changes neither the particles
            // nor the splash.
            if (Physics.SphereCast(m_nozzle1.transform.position, 2.1f, m_nozzle1.transform.forward, out RaycastHit _hit, 50, m_LayerMask, QueryTriggerInteraction.Ignore))
            {
                // Trigger colliders are passed through so only solid geometry cuts the stream short.
                if (_hit.collider != null && _hit.collider.isTrigger == false)
                {
                    // The player dies only while the game state is Ingame, so a hit during menus
                    // or cutscenes does nothing. Because of the 0.1 s poll, this can happen up to
                    // a tenth of a second after contact.
                    if (_hit.collider.tag == "Player" && GameManager.Instance.GameState == GameState.Ingame)
                    {
                        PlayerCharacter.Instance.Die(m_causeOfDeath);
                    }



                    Debug.DrawLine(m_nozzle1.transform.position, _hit.point);

                    // Get the particles
                    ParticleSystem.Particle[] _particles = new ParticleSystem.Particle[m_waterParticleSystem.particleCount];
                    m_waterParticleSystem.GetParticles(_particles);

                    // Change only the particles that are alive
                    for (int i = 0; i < _particles.Length; i++)
                    {
                        float _distance = Vector3.Distance(m_nozzle1.transform.position, _particles[i].position);
                        // Any particle farther from the nozzle than the hit point is cut. With a
                        // hit at 12 units, a particle at 15 units gets zero lifetime, velocity and
                        // size so it vanishes, while one at 8 units keeps flowing.
                        if (_distance > Vector3.Distance(m_nozzle1.transform.position, _hit.point))
                        {
                            _particles[i].remainingLifetime = 0;
                            _particles[i].velocity = new Vector3(0f, 0f, 0f);
                            _particles[i].startSize = 0f;
                        }

                    }

                    // Apply the particle changes to the particle system
                    m_waterParticleSystem.SetParticles(_particles, m_waterParticleSystem.particleCount);

                    // The splash follows the hit point each pass, so it marks where the trimmed
                    // stream ends.
                    m_streamSplash.SetActive(true);
                    m_streamSplash.transform.position = _hit.point;
                }
                else
                {
                    // A hit without a solid collider hides the splash.
                    m_streamSplash.SetActive(false);
                }
            }

            // Polling every 0.1 s instead of every frame keeps the cast and the particle rewrite
            // cheap.
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void Stop()
    {
        // Clearing the flag ends the Start loop the next time it checks, after its pending wait.
        isAlive = false;
        m_sprinklerAnimation.Stop();
        StartCoroutine(StopSequence());
    }


    IEnumerator StopSequence()
    {
        // The head's die clip, the audio stop and the hiding all wait 2.1 s after the body
        // animation is stopped.
        yield return new WaitForSeconds(2.1f);
        m_sprinklerHeadAnimation.clip = m_sprinklerHeadAnimationClipDie;
        m_sprinklerHeadAnimation.Play();
        m_sprinklerAudioSource.Stop();

        foreach (var g in m_objectsToHideOnStop)
        {
            g.SetActive(false);
        }
    }
}
