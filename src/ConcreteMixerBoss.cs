using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Concrete Mixer enemy, behaves like a super simple boss
/// </summary>
public class ConcreteMixerBoss : MonoBehaviour 
{
	public Animation m_animation;
	public AnimationClip m_mixingClip;
	public AnimationClip m_shootingClip;
	public AnimationClip m_deathClip;
	public ParticleSystem m_streamParticleSystem;
	public Transform m_raycastTransform;

	public LayerMask m_LayerMask;
	public PlayerCharacter.DeathCause m_causeOfDeath;

	private ParticleSystem.Particle[] m_Particles;
	private bool m_isActivated;
	private bool m_followPlayer;
	private bool m_canShoot;
	private bool m_isDeadly;

	/// <summary>
	/// Activates the mixer 
	/// </summary>
	public void Activate()
	{
		m_isActivated = true;
		StartCoroutine(Mixing());
	}

	/// <summary>
	/// Kills the mixer
	/// </summary>
	public void Kill()
	{
		// Stopping the coroutines first ends both the cycle and the cast loop, even while they
		// wait.
		StopAllCoroutines();
		m_streamParticleSystem.Stop();
		m_isActivated = false;
		m_followPlayer = false;
		m_canShoot = false;
		m_animation.Stop();
		m_animation.clip = m_deathClip;
		m_animation.Play();
	}

	/// <summary>
	/// This simply plays the animations
	/// </summary>
	private IEnumerator Mixing()
	{
		// Each cycle lasts about 10.3 s: 5 s mixing, a 0.3 s wind-up, 3 s of deadly stream, 1 s of
		// harmless trimming, then 1 s of rest. The loop ends only through Kill.
		while(m_isActivated)
		{
			m_followPlayer = true;
			m_animation.Stop();
			m_animation.clip = m_mixingClip;
			m_animation.Play();
			yield return new WaitForSeconds(5f);
			m_animation.clip = m_shootingClip;
			m_animation.Play();
			m_streamParticleSystem.Play();
			// The short wait lets the stream leave the nozzle before the cast can kill.
			yield return new WaitForSeconds(0.3f);
			m_canShoot = true;
			m_isDeadly = true;
			// ShootingRaycast ends itself once m_canShoot is false, so each cycle runs one cast
			// loop.
			StartCoroutine(ShootingRaycast());
			yield return new WaitForSeconds(3f);
			m_animation.Stop();
			m_streamParticleSystem.Stop();
			// m_isDeadly drops a second before m_canShoot, so the fading stream is still cut at
			// obstacles but no longer kills.
			m_isDeadly = false;
			yield return new WaitForSeconds(1f);
			m_canShoot = false;
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// This simply does the effect of shooting a beam out of the stream
	/// </summary>
	private IEnumerator ShootingRaycast()
	{
		while(m_canShoot)
		{
			RaycastHit hit;
			// A sphere of radius 0.5 is cast up to 50 units, every 0.05 s (20 times a second).
			// Trigger colliders are passed through, so they cannot hide the player behind them.
			if (Physics.SphereCast (m_raycastTransform.transform.position, 0.5f, m_raycastTransform.transform.forward, out hit, 50, m_LayerMask, QueryTriggerInteraction.Ignore)) 
			{
				if (hit.collider != null && !hit.collider.isTrigger)
				{
					// Hits count only while in game, so a hit in any other state does nothing.
					if(hit.collider.tag == "Player" && m_isDeadly && SingletonBehaviour<GameManager>.Instance.GameState == GameState.Ingame)
					{
						SingletonBehaviour<PlayerCharacter>.Instance.Die(m_causeOfDeath);
					}
					Debug.DrawLine (m_raycastTransform.transform.position, hit.point);
					// The array is rebuilt every tick because the particle count changes.
					m_Particles = new ParticleSystem.Particle[m_streamParticleSystem.particleCount];
					m_streamParticleSystem.GetParticles(m_Particles);
					for( int i = 0; i < m_Particles.Length; i++ )
					{
						// Particles farther out than the hit point are removed, so the stream
						// appears to stop at the obstacle.
						if( Vector3.Distance( m_raycastTransform.transform.position, m_Particles[ i ].position ) > Vector3.Distance( m_raycastTransform.transform.position, hit.point ) ) 
						{
							m_Particles[ i ].remainingLifetime = 0f;
							m_Particles[ i ].velocity = new Vector3 ( 0f, 0f, 0f );
							m_Particles[ i ].startSize = 0f;
						}
					}
					m_streamParticleSystem.SetParticles( m_Particles, m_streamParticleSystem.particleCount );
				}
			}
			yield return new WaitForSeconds(0.05f);
		}
	}

	void Update()
	{
		if (m_followPlayer)
		{
			Vector3 directionToPlayer = SingletonBehaviour<PlayerCharacter>.Instance.transform.position - transform.position;
			// Flattening y keeps the mixer turning only around the vertical axis.
			directionToPlayer.y = 0;
			Quaternion targetRotation = Quaternion.LookRotation (directionToPlayer, transform.up);
			// 80 times deltaTime is about 1.33 at 60 fps, which Slerp clamps to 1, so the turn is
			// effectively instant.
			transform.rotation = Quaternion.Slerp (transform.rotation, targetRotation, Time.deltaTime * 80);
		}
	}
}
