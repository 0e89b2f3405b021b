/*
 * Offers a timed chance to continue after a failed run, paid with coins or a rewarded ad. Open
 * picks the price from the try count, resets the revived flag and the time scale, starts the
 * countdown and enables each button only when it is usable. While the page is enabled, the ad
 * callbacks point at DoRevive and OnAdFailed. Every exit goes through Close, which shows game over
 * unless DoRevive set m_revived first. m_buttonPressed lets only the first button press act for
 * each opening.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RevivePage : Popup
{
    public Slider m_timer;

    Coroutine m_timerSequence;

    public Text[] m_revivePriceTexts;
    int m_revivePrice;

    public AudioClipData m_audioOnAppear;
    public AudioClipData m_audioOnDisappear;
    public AudioClipData m_tickTockAudio;
    AudioSource m_tickTockSource;

    bool m_revived = false;

    public ObjectWithStates m_adButton;
    public ObjectWithStates m_scButton;
    bool m_buttonPressed = false;

    void OnEnable()
    {
        AdManager.SetCallbacks(DoRevive, OnAdFailed);
    }

    void OnDisable()
    {
        AdManager.RemoveCallbacks();
    }

    public override void Open()
    {
        // Revive price depends on previous times played
        int tryCount = SingletonBehaviour<GameManager>.Instance.TryCount;
        // TryCount must be at least 1 and within the price table; the first try reads index 0.
        m_revivePrice = Constants.ReviveSCPrices[tryCount - 1];

        // Set up prices in all price text fields
        for (int i = 0; i < m_revivePriceTexts.Length; i++)
        {
            m_revivePriceTexts[i].text = m_revivePrice.ToString();
        }

        m_revived = false;

        // In case we are already in slowmo state...
        Time.timeScale = 1f;

        base.Open();

        // The countdown runs on scaled time, so resetting the time scale just above keeps it at
        // about five seconds.
        m_timerSequence = StartCoroutine(TimerSequence());

        SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_audioOnAppear, false);
        // Kept so that Close can stop the looping tick sound.
        m_tickTockSource = SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_tickTockAudio, true);

        // Each opening sets both buttons again: the coin button is usable only when the balance
        // covers the price, and the ad button only when a revive ad is ready.
        bool scReady = ResourceManager.HasEnoughSC(m_revivePrice);
        m_scButton.SetReadiness(scReady);
        m_scButton.GetComponent<Button>().interactable = scReady;

        bool adReady = AdManager.IsPlacementReady(AdManager.AdPlacement.Revive);
        m_adButton.SetReadiness(adReady);
        m_adButton.GetComponent<Button>().interactable = adReady;

        m_buttonPressed = false;
    }

    public override void Close()
    {
        base.Close();

        SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_audioOnDisappear, false);
        if (m_tickTockSource)
            m_tickTockSource.Stop();

        if (!m_revived)
        {
            // Revive has been skipped or countdown has come to an end
            SingletonBehaviour<IngameUIManager>.Instance.ShowGameover();

            AdManager.OnRewardedAdFinished = null;
            AdManager.OnRewardedAdFailed = null;
        }
    }

    // Button handler
    public void ReviveWithAd()
    {
        if (m_buttonPressed)
            return;

        m_buttonPressed = true;

		AdManager.ShowRewardedAd(AdManager.AdPlacement.Revive);
    }

    // Button handler
    public void ReviveWithSC()
    {
        if (m_buttonPressed)
            return;

        m_buttonPressed = true;

        if (ResourceManager.HasEnoughSC(m_revivePrice))
        {
            ResourceManager.DeductSC(m_revivePrice);
            DoRevive();
        }
    }

    // Button handler
    public void SkipRevive()
    {
        if (m_buttonPressed)
            return;

        m_buttonPressed = true;

        if (m_timerSequence != null)
            StopCoroutine(m_timerSequence);
        
        Close();
    }

    // Revive callback
    void DoRevive()
    {
        // Set before Close so that Close skips the game over screen.
        m_revived = true;

        Close();
        SingletonBehaviour<GameManager>.Instance.Revive();

        // Stops the countdown so it cannot call Close a second time.
        if (m_timerSequence != null)
            StopCoroutine(m_timerSequence);
    }

    void OnAdFailed()
    {
    }

    IEnumerator TimerSequence()
    {
        // Time rises by deltaTime/5 each frame, so the slider falls from 1 to 0 over about five
        // seconds; at 60 fps each frame adds about 0.0033.
        for (float time = 0f; time <= 1f; time += Time.deltaTime / 5f)
        {
            // Pressing S ends the countdown at once through Close.
            if (Input.GetKeyDown(KeyCode.S))
            {
                Close();
                yield break;
            }

            m_timer.value = Mathf.Lerp(1f, 0f, time);

            yield return null;
        }

        Close();
    }
}
