/*
 * On each revive, moves the default clip's playback time back by a percentage of the clip's
 * length, never below zero.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class RewindAnimationOnRevive : MonoBehaviour
{
	Animation m_animation;

	[Range(0f, 100f)]
	public float m_rewindByPercent = 100f;
	
	void Start()
	{
		m_animation = GetComponent<Animation>();
	}

	void OnEnable()
	{
        GameManager.OnRevive += OnRevive;
	}
	void OnDisable()
	{
        GameManager.OnRevive -= OnRevive;
	}

	void OnRevive()
	{
		// Rewind the animation's length by m_rewindByPercent
		float timeToRewind = m_animation.clip.length * (m_rewindByPercent * 0.01f);

		// Calculate new time
		float currentTime = m_animation[m_animation.clip.name].time;
		// For example, a 4 s clip at 50% rewinds 2 s: from 3 s it goes to 1 s, and from 1.5 s it
		// would reach -0.5 s and is clamped to 0.
		float newTime = currentTime - timeToRewind;

		// Clamps the rewind to 0 seconds
		newTime = Mathf.Clamp(newTime, 0f, Mathf.Infinity);
		m_animation[m_animation.clip.name].time = newTime;
	}
}
