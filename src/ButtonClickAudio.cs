/*
 * On each click of the attached Button, plays the generic positive or negative UI clip from
 * AudioManager, or a custom clip list, depending on m_type.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonClickAudio : MonoBehaviour {
	public enum Type { Positive, Negative, Custom }

	public Type m_type = Type.Positive;
	public AudioClipDataList m_customAudioToPlay;
	[Range(0f, 1f)]
	public float m_volume = 1f;

	void Start()
	{
		GetComponent<Button>().onClick.AddListener(PlayClick);
	}

	void PlayClick()
	{
		if (m_type == Type.Positive)
		{
			AudioManager.Instance.PlaySFX(AudioManager.Instance.GenericUIAudioClips.ButtonClickPositive);
		}
		else if (m_type == Type.Negative)
		{
			AudioManager.Instance.PlaySFX(AudioManager.Instance.GenericUIAudioClips.ButtonClickNegative);
		}
		else if (m_type == Type.Custom)
		{
			// The list overload rejects the whole list if any entry has no clip.
			AudioManager.Instance.PlaySFX(m_customAudioToPlay);
		}
	}
}
