/*
 * Shows or hides the currency display by playing its assigned appear or disappear clip by name.
 */
using UnityEngine;

public class MainMenuCurrencyHUD : MonoBehaviour 
{
	public Animation m_animator;
	public AnimationClip m_appearClip, m_disappearclip;

	public void Show()
	{
		m_animator.Play(m_appearClip.name);
	}

	public void Hide()
	{
		m_animator.Play (m_disappearclip.name);
	}
}
