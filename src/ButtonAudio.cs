/*
 * Plays the configured press and release sounds as flat SFX through AudioManager, skipping any
 * clip data that is not valid.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonAudio : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public AudioClipData m_downAudio = new AudioClipData();
	public AudioClipData m_upAudio = new AudioClipData();

	public void OnPointerDown(PointerEventData data)
	{
		if (m_downAudio.IsValid)
			AudioManager.Instance.PlaySFX(m_downAudio);
	}

	public void OnPointerUp(PointerEventData data)
	{
		if (m_upAudio.IsValid)
			AudioManager.Instance.PlaySFX(m_upAudio);
	}
}
