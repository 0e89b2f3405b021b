/*
 * Runs the spinner page as a state machine. Open shows the content and enters the Initial state.
 * InitializeState sets the buttons, dimming and highlight for each Spinner.State. From Initial it
 * moves on to WaitingForPrizeSpin when a free spin is available. Update turns horizontal mouse
 * drags into SpinBottom or SpinTop calls on the spinner. A rewarded ad can unlock a spin: success
 * moves to the matching waiting state and zeroes the shared timer, while failure shows a popup
 * that CloseAdResult dismisses. Close plays the disappear clip, and CloseSequence hides the
 * content once the clip ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpinnerPage : SingletonBehaviour<SpinnerPage> 
{
	public Spinner m_spinner;
	public GameObject m_content;
	
	[Header("Animations")]
	public Animation m_animator;
	public AnimationClip m_appearClip;
	public AnimationClip m_disappearClip;

	[Header("Buttons")]
	public GameObject m_buttonSpin;
	public GameObject m_buttonBonusSpin;
	public SpinnerButtonCollect m_buttonCollect;
	public GameObject m_buttonClose;
	
	[Header("Tutorials")]
	public GameObject m_swipeTutorial;
	public Transform m_swipeFinger;

	[Header("Misc")]
	public GameObject m_adFailedPopup;
	
	private SpinnerTimer m_spinTimer;
	private SpinnerOpenButton m_openSpinnerButton;
	private SpinnerAudio m_audio;
	/// <summary>
	/// Set to Prize in Initial and to Multiplier in AfterSpin. It chooses the ad placement and the
	/// waiting state that follows a successful video.
	/// </summary>
	private Spinner.SpinType m_currentSpinType;

	/// <summary>
	/// Snapshot of FreeSpinActive taken at Open, so that CheckFreeSpinWhenActive reacts only once
	/// when the timer runs out while the page is open.
	/// </summary>
	private bool m_hadFreeSpin;

	/// <summary>
	/// Must run before Open, because Open and InitializeState use m_spinTimer and m_audio. The true
	/// argument makes the audio search include inactive children.
	/// </summary>
	public void Initialize()
	{
		m_spinner._Active = false;
		m_spinTimer = GetComponent<SpinnerTimer>();
		m_audio = GetComponentInChildren<SpinnerAudio>(true);

		m_openSpinnerButton = FindObjectOfType<SpinnerOpenButton>();
		if (m_openSpinnerButton != null)
		{
			m_openSpinnerButton.SetNotificationEnabled(SpinnerTimer.FreeSpinActive);
		}
	}

	/* Transition functions */
	public void Open()
	{
		// Clears ad callbacks left from an earlier request before the page takes over.
		AdManager.RemoveCallbacks();
		m_spinner._Active = true;
		m_hadFreeSpin = SpinnerTimer.FreeSpinActive;
		m_content.SetActive(true);
		m_animator.Play(m_appearClip.name);
		m_spinner.OnPageOpen();
		m_audio.PlayAppear();
		InitializeState(Spinner.State.Initial);
		SingletonBehaviour<MainMenu>.Instance.MainPage.HideButtons();
	}

	public void InitializeState(Spinner.State state, int collectPrize = 0)
	{
		// Close is hidden by default. Only Initial and WaitingForPrizeSpin turn it back on.
		m_buttonClose.SetActive(false);
		m_spinner._State = state;

		switch (state)
		{
			case Spinner.State.Initial:
				
				m_buttonBonusSpin.SetActive(false);
				m_buttonCollect.gameObject.SetActive(false);
				m_spinner.SetDim(Spinner.Dim.Bottom_Full);
				m_spinner.SetHighlight(Spinner.Highlight.Prize);
				m_buttonClose.SetActive(true);

				// The recursive call overwrites _State with WaitingForPrizeSpin and hides the
				// timer. m_currentSpinType is still set to Prize after it returns.
				if (SpinnerTimer.FreeSpinActive)
				{
					//开启一个免费的spin
					InitializeState(Spinner.State.WaitingForPrizeSpin);
				}
				else
				{
					//开启计时新的spin加载
					m_spinTimer.SetEnabled(true);
					m_swipeTutorial.SetActive(false);
				}

				m_currentSpinType = Spinner.SpinType.Prize;
				break;


			case Spinner.State.AfterSpin:
				
				m_buttonBonusSpin.SetActive(true);
				m_buttonCollect.gameObject.SetActive(true);
				m_spinner.SetHighlight(Spinner.Highlight.Multiplier);
				m_spinner.SetDim(Spinner.Dim.Top_Hole);
				// A prize of 0, the default, leaves the collect button at its earlier amount and
				// skips the arrow. For example, InitializeState(AfterSpin, 500) sets the button to
				// 500 and plays the arrow.
				if (collectPrize > 0)
				{
					m_buttonCollect.Initialize(collectPrize);
					m_spinner.m_arrow.Play();
				}
				m_currentSpinType = Spinner.SpinType.Multiplier;
				break;


			case Spinner.State.AfterBonusSpin:
				
				m_buttonBonusSpin.SetActive(false);
				m_buttonCollect.gameObject.SetActive(true);
				m_spinner.SetHighlight(Spinner.Highlight.Full);
				m_spinner.m_arrow.gameObject.SetActive(false);
				m_spinner.SetDim(Spinner.Dim.All_Holes);
				if (collectPrize > 0)
				{
					m_buttonCollect.Initialize(collectPrize);
				}
				// m_currentSpinType is left as it was, so a later ad request here still follows
				// the Multiplier branch.
				break;

			case Spinner.State.Spinning:
				
				m_swipeTutorial.SetActive(false);
				m_buttonBonusSpin.SetActive(false);
				m_buttonCollect.gameObject.SetActive(false);
				// The open button may be absent, as in Initialize.
				if (m_openSpinnerButton != null)
				{
					m_openSpinnerButton.SetNotificationEnabled(false);
				}
				// Starting any spin, prize or multiplier, restarts the full free-spin cooldown.
				m_spinTimer.ResetTimer();
				break;
		
			case Spinner.State.WaitingForPrizeSpin:
				
				m_spinTimer.SetEnabled(false);
				m_buttonBonusSpin.SetActive(false);
				m_buttonCollect.gameObject.SetActive(false);
				// Each call starts its own delayed hint, and each one checks the state
				// independently after the delay.
				StartCoroutine(WaitAndShowSwipe());

				m_swipeFinger.localScale = new Vector3(1,1,1);
				m_buttonClose.SetActive(true);
				break;

			case Spinner.State.WaitingForMultiplierSpin:
				
				m_buttonBonusSpin.SetActive(false);
				m_buttonCollect.gameObject.SetActive(false);
				StartCoroutine(WaitAndShowSwipe());
				// The negative x scale mirrors the finger, so this hint points the opposite way to
				// the prize-spin hint.
				m_swipeFinger.localScale = new Vector3(-1,1,1);

				m_buttonClose.SetActive(false);
				break;
		
			default: break;
		}
	}

	private IEnumerator WaitAndShowSwipe()
	{
		// The hint appears only if no spin has started during the one-second delay.
		yield return new WaitForSeconds(1);
		if (m_spinner._State != Spinner.State.Spinning)
		{
			//select 滑动动画
			m_swipeTutorial.SetActive(true);
		}
	}

	public enum SwipeDirection { Left, Right }
	
	/* Watch Video For Free Spin */
	public void ActivateSpinThroughVideo()
	{
		//看视频的时候-隐藏
		m_swipeTutorial.SetActive(false);
		m_buttonBonusSpin.SetActive(false);
		m_buttonCollect.gameObject.SetActive(false);

		// Callbacks are registered before the ad is shown so that its result reaches
		// OnVideoSuccess or OnVideoFailed. With any other spin type no ad is shown and the buttons
		// stay hidden.
		AdManager.SetCallbacks(OnVideoSuccess, OnVideoFailed);
		if (m_currentSpinType == Spinner.SpinType.Prize)
		{
			AdManager.ShowRewardedAd(AdManager.AdPlacement.Spin);
		}
		else if (m_currentSpinType == Spinner.SpinType.Multiplier)
		{
			AdManager.ShowRewardedAd(AdManager.AdPlacement.BonusSpin);
		}
	}

	private void OnVideoSuccess()
	{
		if (m_currentSpinType == Spinner.SpinType.Prize)
		{
			InitializeState(Spinner.State.WaitingForPrizeSpin);
		}
		else if (m_currentSpinType == Spinner.SpinType.Multiplier)
		{
			InitializeState(Spinner.State.WaitingForMultiplierSpin);
		}

		AdManager.RemoveCallbacks();
		// This makes FreeSpinActive true. If the page opened without a free spin,
		// CheckFreeSpinWhenActive re-enters Initial on the next Update.
		SpinnerTimer.SetTimerToZero();
	}

	private void OnVideoFailed()
	{
		m_adFailedPopup.SetActive(true);
		AdManager.RemoveCallbacks();
	}

	public void CloseAdResult()
	{
		// Restores the pre-ad state: Initial for a prize spin, or AfterSpin with no prize so the
		// collect button keeps its earlier amount.
		if (m_currentSpinType == Spinner.SpinType.Prize)
		{
			InitializeState(Spinner.State.Initial);
		}
		else if (m_currentSpinType == Spinner.SpinType.Multiplier)
		{
			InitializeState(Spinner.State.AfterSpin);
		}

		m_adFailedPopup.SetActive(false);
	}

	public void Close()
	{
		m_spinner._Active = false;
		m_buttonBonusSpin.SetActive(false);
		m_buttonCollect.gameObject.SetActive(false);
		m_swipeTutorial.SetActive(false);
		m_animator.Play(m_disappearClip.name);
		m_audio.PlayDisappear();
		SingletonBehaviour<MainMenu>.Instance.MainPage.ShowButtons();
		// The interactive parts are hidden at once, but the content is deactivated only after the
		// clip finishes.
		StartCoroutine(CloseSequence());
	}

	private IEnumerator CloseSequence()
	{
		// Content stays active until the disappear clip finishes so the animation remains visible;
		// a page opened again meanwhile keeps it.
		while (m_animator.isPlaying)
		{
			yield return null;
		}
		if (!m_spinner._Active)
		{
			m_content.SetActive(false);
		}
	}

	private void CheckFreeSpinWhenActive()
	{
		// Fires once per opening. The flag stops Initial from being re-entered every frame while
		// the timer stays at zero.
		if (SpinnerTimer.FreeSpinActive && !m_hadFreeSpin)
		{
			InitializeState(Spinner.State.Initial);
			m_hadFreeSpin = true;
		}
	}

	/* Input */
	bool m_down, m_wasDown;
	Vector3 m_downPos;
	bool m_swiped;
	/// <summary>
	/// Measured in screen pixels, because Input.mousePosition is in pixels.
	/// </summary>
	float m_swipeThreshold = 40;

	private void Update()
	{
		if (!m_spinner._Active)
			return;
			
		CheckFreeSpinWhenActive();

		m_down = Input.GetMouseButton(0);

		// A new press records its start point and allows one swipe.
		if (m_down && !m_wasDown)
		{
			m_downPos = Input.mousePosition;
			m_wasDown = true;
			m_swiped = false;
		}

		if (m_down)
		{
			// The vector points from the current position back to the press point. Pressing at
			// (100,200) and moving to (160,210) gives (-60,-10): magnitude about 61, which is at
			// least 40, and x is dominant and negative, so Right calls SpinTop.
			Vector3 dir = (m_downPos - Input.mousePosition).normalized;
			if ((m_downPos - Input.mousePosition).magnitude >= m_swipeThreshold && !m_swiped)
			{
				m_swiped = true;
				// A mostly vertical drag still sets m_swiped, so that press triggers no spin at
				// all.
				if (Mathf.Abs(dir.x) > Mathf.Abs(dir.y))
				{
					if (dir.x > 0)
						Swipe(SwipeDirection.Left);
					else
						Swipe(SwipeDirection.Right);
				}
			}
		}

		if (Input.GetMouseButtonUp(0))
		{
			m_down = false;
			m_wasDown = false;
			m_swiped = false;
		}
	}

	private void Swipe(SwipeDirection dir)
	{
		if (dir == SwipeDirection.Left)
		{
			m_spinner.SpinBottom();
		}
		else if (dir == SwipeDirection.Right)
		{
			m_spinner.SpinTop();
		}
	}
}
