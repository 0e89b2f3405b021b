/*
 * Counts down to the next free spin in a static value, so every caller shares one countdown.
 * FreeSpinActive is true once the value reaches zero or goes below it. The value is saved to
 * PlayerPrefs on pause. It is restored on unpause or by InitializeTime, minus the seconds spent
 * suspended. Update lowers it and shows it only while this component is active. ResetTimer
 * restarts the full cooldown, and SetTimerToZero grants a spin at once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SpinnerTimer : MonoBehaviour
{
	public Action OnFreeSpinEnabled;

	public GameObject m_content;
	public Text m_hours, m_minutes, m_seconds;
	
	/// <summary>
	/// 4*60*60 = 14400 seconds.
	/// </summary>
	private static float m_freeSpinCooldown = 4 * 60 * 60; // 4 hours
	private static string m_keyID = "SpinnerTimeLeft";

	public static float TimeLeftForSpinInSeconds { get; private set; }
	public static bool FreeSpinActive => TimeLeftForSpinInSeconds <= 0;

	public static void InitializeTime()
	{
		float secondsSinceSuspend = SingletonBehaviour<TimeManager>.Instance.SecondsSinceSuspend;
		// With no saved value, the full cooldown is used. A stored 600 with 900 seconds suspended
		// gives -300, which makes a free spin available.
		float storedTimeLeft = PlayerPrefs.GetFloat(m_keyID, m_freeSpinCooldown);
		TimeLeftForSpinInSeconds = storedTimeLeft - secondsSinceSuspend;
	}

	private void OnEnable()
	{
		// Handlers are removed in OnDisable so that an inactive timer does not react to pause
		// events.
		TimeManager.OnApplicationPaused += OnPause;
		TimeManager.OnApplicationUnpaused += OnUnpause;
	}

	private void OnDisable()
	{
		TimeManager.OnApplicationPaused -= OnPause;
		TimeManager.OnApplicationUnpaused -= OnUnpause;
	}

	public void SetEnabled(bool enabled)
	{
		m_content.SetActive(enabled);
	}

	private void OnPause()
	{
		PlayerPrefs.SetFloat(m_keyID, TimeLeftForSpinInSeconds);
	}

	private void OnUnpause(int secondsSinceSuspend)
	{
		float storedTimeLeft = PlayerPrefs.GetFloat(m_keyID, m_freeSpinCooldown);
		TimeLeftForSpinInSeconds = storedTimeLeft - secondsSinceSuspend;
	}

	private void Update()
	{
		// The value keeps falling below zero. The int cast truncates, so 59.9 is shown as 59.
		TimeLeftForSpinInSeconds -= Time.deltaTime;
		SetTime((int)TimeLeftForSpinInSeconds);
	}

	public void SetTime(int seconds)
	{
		m_hours.text = TimeFormat.GetTimeAsString(seconds, TimeFormat.Type.Hours);
		// The leading spaces separate the minutes and seconds from the preceding field.
		m_minutes.text = " " + TimeFormat.GetTimeAsString(seconds, TimeFormat.Type.Minutes);
		m_seconds.text = " " + TimeFormat.GetTimeAsString(seconds, TimeFormat.Type.Seconds);
	}

	public void ResetTimer()
	{
		TimeLeftForSpinInSeconds = m_freeSpinCooldown;
		// Writing both the in-memory value and the saved value makes a later unpause read back the
		// full cooldown.
		PlayerPrefs.SetFloat(m_keyID, m_freeSpinCooldown);
	}

	public static void SetTimerToZero()
	{
		TimeLeftForSpinInSeconds = 0;
		PlayerPrefs.SetFloat(m_keyID, TimeLeftForSpinInSeconds);
	}
}
