/*
 * When the player enters its trigger, plays a hit sound and an explosion once, launches a spinning
 * nail physics object, passes the nail's collider to the boss manager as an obstacle, and destroys
 * itself.
 */
using UnityEngine;

public class NailBucket : MonoBehaviour
{
	public GameObject m_nailPrefab;
	public ParticleSystem m_explosionParticle;
	public AudioClipData m_hitAudio;
	
	private PuzzleBoss004Manager m_bossManager;
	private bool m_used;

	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Player")
		{
			Trigger();
		}
	}

	private void Trigger()
	{
		// Destroy takes effect at the end of the frame, so this flag stops a second trigger in the
		// same frame from spawning another nail.
		if (m_used) return;
		// A PuzzleBoss004Manager must exist in the scene when the bucket is triggered.
		m_bossManager = FindObjectOfType<PuzzleBoss004Manager>();
		m_used = true;
		SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_hitAudio, transform.position, false);
		m_explosionParticle.Play();
		// Unparenting keeps the explosion alive after the bucket is destroyed.
		m_explosionParticle.transform.parent = null;

		GameObject nail = Instantiate(m_nailPrefab, transform.position, Quaternion.identity);
		Rigidbody _rb = nail.GetComponent<Rigidbody>();
		_rb.AddForce(Vector3.up * 40);
		_rb.AddTorque(transform.forward * 100 + transform.right * 150 + transform.up * 75);
		m_bossManager.AddObstacle(nail.GetComponent<Collider>());
		Destroy(gameObject);
	}
}
