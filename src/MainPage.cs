/*
 * Drives the main page's bottom button bar by playing its appear or disappear clip on one
 * Animation component, and shows or hides the racing button object.
 */
using UnityEngine;

public class MainPage : MonoBehaviour 
{
	public Animation m_bottomButtonsAnimator;
	public AnimationClip m_animBottomButtonsAppear, m_animBottomButtonsDisappear;
	public GameObject m_buttonRacing;
	private Coroutine m_buttonsIdleRoutine;

	void Start()
	{
	}

	public void ShowButtons()
	{
		m_bottomButtonsAnimator.Play(m_animBottomButtonsAppear.name);
	}

	public void HideButtons()
	{
		m_bottomButtonsAnimator.Play(m_animBottomButtonsDisappear.name);
	}

	public void SetRacingButton(bool enabled)
	{
		m_buttonRacing.SetActive (enabled);
	}
}
