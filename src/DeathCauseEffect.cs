/*
 * Shows a short animated text popup: a random death message from the pool that matches the death
 * cause, a "+points" score, or a final-lap notice. Each public method writes the same string into
 * every text in m_texts, shows m_content, plays the animation and starts WaitAndHide. WaitAndHide
 * hides the content again once the animation stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This animates a random message on the screen related to the cause of death of the player
/// </summary>
public class DeathCauseEffect : MonoBehaviour 
{
	public GameObject m_content;
	public Animation m_animator;
	public Text[] m_texts;

	private string[] m_fallDeathTexts = { "哦，不！", "糟了", "不！" };
	private string[] m_burnDeathTexts = { "伯伦!", "很热!" };
	private string[] m_cutDeathTexts = { "面包!", "切!" };
	private string[] m_drownDeathTexts = { "GRPLBLPR!", "空气?!" };
	private string[] m_squishDeathTexts = { "飞溅!", "压扁!" };
	private string[] m_hitDeathTexts = { "哎哟!", "为什么?!" };
	private string m_finalLapText = "最后一圈!";

	/// <summary>
	/// Animates a message related to the cause
	/// </summary>
	public void Animate(PlayerCharacter.DeathCause cause)
	{
		// A cause that none of the six branches matches leaves the text empty, so an empty popup
		// still plays.
		string causeText = string.Empty;
		if (cause == PlayerCharacter.DeathCause.NotOnGround)
		{
			causeText = GetRandomStringFromArray (m_fallDeathTexts);
		}
		else if(cause == PlayerCharacter.DeathCause.Burnt)
		{
			causeText = GetRandomStringFromArray (m_burnDeathTexts);
		}
		else if(cause == PlayerCharacter.DeathCause.Drown)
		{
			causeText = GetRandomStringFromArray (m_drownDeathTexts);
		}
		else if(cause == PlayerCharacter.DeathCause.Cut)
		{
			causeText = GetRandomStringFromArray (m_cutDeathTexts);
		}
		else if(cause == PlayerCharacter.DeathCause.Squished)
		{
			causeText = GetRandomStringFromArray (m_squishDeathTexts);
		}
		else if(cause == PlayerCharacter.DeathCause.Hit)
		{
			causeText = GetRandomStringFromArray (m_hitDeathTexts);
		}
		for(int i =0;i<m_texts.Length;i++)
		{
			m_texts[i].text = causeText;
		}
		m_content.SetActive (true);
		m_animator.Play();
		StartCoroutine (WaitAndHide ());
	}

	/// <summary>
	/// Animates an effect for the players time
	/// </summary>
	/// <param name="points"></param>
	public void AnimateRacingObject(int points)
	{
		// For points = 30 the text becomes "+30"; for -5 it becomes "+-5".
		string timeText = "+" + points.ToString ();
		for(int i =0;i<m_texts.Length;i++)
		{
			m_texts[i].text = timeText;
		}
		m_content.SetActive(false);
		m_content.SetActive (true);
		m_animator.Play();
		StartCoroutine (WaitAndHide ());
	}

	public void AnimateFinalLap()
	{
		for(int i =0;i<m_texts.Length;i++)
		{
			m_texts[i].text = m_finalLapText;
		}
		m_content.SetActive(false);
		m_content.SetActive (true);
		m_animator.Play();
		StartCoroutine (WaitAndHide ());
	}

	private string GetRandomStringFromArray(string[] texts)
	{
		// The int overload of Random.Range excludes its upper bound, so for a two-entry pool the
		// index is 0 or 1, and every entry can be picked.
		int randomIndex = Random.Range (0, texts.Length);
		return texts[randomIndex];
	}
		
	/// <summary>
	/// waits for the animation to be done
	/// </summary>
	private IEnumerator WaitAndHide()
	{
		// This is polled once per frame. If another popup replays the animation before it ends,
		// earlier coroutines keep waiting as well, and all of them hide the content when playback
		// finally stops.
		while(m_animator.isPlaying)
		{
			yield return null;
		}
		m_content.SetActive (false);
	}
}
