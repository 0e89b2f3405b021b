/*
 * A toggle button for SFX or music mute. Each click flips the saved flag through AudioManager,
 * which applies and saves it. UpdateVisuals then shows the enabled or disabled content based on
 * the saved value.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonToggleAudioMute : MonoBehaviour
{

	public enum Type
	{
		SFX,
		Music
	}

	public Type m_type;

	public GameObject m_contentEnabled;
	public GameObject m_contentDisabled;

	void Start()
	{
		GetComponent<Button>().onClick.AddListener(Mute);
		UpdateVisuals();
	}

	void Mute()
	{
		if (m_type == Type.SFX)
		{
			// The new state comes from SaveData rather than a local field, so several toggles stay
			// consistent.
			AudioManager.Instance.SetAudioSFXMuted(!SaveData.IsSFXMuted());
		}
		else
		{
			AudioManager.Instance.SetAudioMusicMuted(!SaveData.IsMusicMuted());
		}

		UpdateVisuals();
	}

	void UpdateVisuals()
	{
		// Both are hidden first so that exactly one is active afterwards.
		m_contentEnabled.SetActive(false);
		m_contentDisabled.SetActive(false);

		if (m_type == Type.SFX)
		{
			if (SaveData.IsSFXMuted())
			{
				m_contentDisabled.SetActive(true);
			}
			else
			{
				m_contentEnabled.SetActive(true);
			}
		}
		else
		{
			if (SaveData.IsMusicMuted())
			{
				m_contentDisabled.SetActive(true);
			}
			else
			{
				m_contentEnabled.SetActive(true);
			}
		}
	}
}
