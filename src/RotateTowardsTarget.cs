/*
 * Once initialized, on Start or through Initialize, eases this rotation toward the target's
 * rotation every frame.
 */
using UnityEngine;

public class RotateTowardsTarget : MonoBehaviour
{
	public Transform m_target;
	bool m_initialized;

	public bool m_initializeOnStart = true;

	public float m_speed = 15f;
	void Start()
	{
		if (m_initializeOnStart)
		{
			m_initialized = true;
		}
	}
	public void Initialize()
	{
		m_initialized = true;
	}
	void Update()
	{
		if (!m_initialized)
			return;

		// The blend factor is m_speed times frame time: 15 × 1/60 closes 0.25 of the remaining
		// turn per frame. Lerp clamps it at 1, so frames of 1/15 s or longer snap straight to the
		// target.
		transform.rotation = Quaternion.Lerp(transform.rotation, m_target.rotation, m_speed*Time.deltaTime);
	}

}
