using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controls the appearance of Letterboxes
/// </summary>
public class CutsceneUI : MonoBehaviour 
{
	public GameObject m_content;
	public Animation m_animator;

	public AnimationClip m_letterboxAppear;
	public AnimationClip m_letterboxDisappear;

	/// <summary>
	/// Makes letterboxes appear
	/// </summary>
	public void Appear()
	{
		m_content.SetActive(true);
		// Playing by name needs the clip to be added to this Animation component.
		m_animator.Play(m_letterboxAppear.name);
	}

	/// <summary>
	/// Makes letterboxes dissappear
	/// </summary>
	public void Disappear()
	{
		m_animator.Play(m_letterboxDisappear.name);
		StartCoroutine (WaitAndHide ());
	}

	/// <summary>
	/// Wait for the animation to finish before disabling the gameobject
	/// </summary>
	private IEnumerator WaitAndHide()
	{
		// isPlaying is polled once per frame, and the content is hidden when the clip ends.
		while(m_animator.isPlaying)
		{
			yield return null;
		}
		m_content.SetActive(false);
	}
}
