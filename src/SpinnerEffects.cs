/*
 * Runs two visual effects for the spinner: a flash mesh and a coin particle system. Flash shows
 * the flash mesh, sweeps its material colour through a gradient over m_flashFadeTime seconds, then
 * hides the mesh. Calling Flash again while a sweep is running restarts it from the start of the
 * gradient.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpinnerEffects : MonoBehaviour
{
	[Header("Flash")]
	public MeshRenderer m_flashMeshRenderer;
	public Gradient m_flashGradient;
	public float m_flashFadeTime;  
	/// <summary>
	/// Handle of the running flash sweep, kept so a new Flash call can stop it before starting
	/// another.
	/// </summary>
	private Coroutine m_flashRoutine;

	[Header("Particles")]
	public ParticleSystem m_coinParticle;

	public void SetFlashEnabled(bool enabled)
	{
		m_flashMeshRenderer.gameObject.SetActive(enabled);
	}

	public void Flash()
	{
		// Stopping the earlier sweep keeps two coroutines from writing the material colour in the
		// same frames.
		if (m_flashRoutine != null)
			StopCoroutine(m_flashRoutine);
		m_flashRoutine = StartCoroutine(FlashSequence());
	}

	private IEnumerator FlashSequence()
	{
		SetFlashEnabled(true);

		float timer = 0;
		while(timer <= 1)
		{
			Color c = m_flashGradient.Evaluate(timer);
			m_flashMeshRenderer.material.color = c;
			// The timer is normalised to 0..1, so the gradient is covered in m_flashFadeTime
			// seconds. A zero fade time makes the timer infinite after one frame, so the mesh is
			// hidden on the next frame.
			timer += Time.deltaTime / m_flashFadeTime;
			yield return null;
		}

		SetFlashEnabled(false);
	}

	public void AnimateCoins()
	{
		m_coinParticle.Play();
	}
}
