using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// Displays a preview of a racing level, containing the best time and a countdown to start
public class RacingPrewarm : Popup
{
    public GameObject m_contentNormal;

    public GameObject m_buttonLeaderboard;

    public Text m_bestTimeText;
    public Text m_bestScoreText;

    public GameObject m_countdownContent;
    public Text m_countdown;

    public GameObject m_tutorialContent;
    public ColorFadeEffect m_tutorialFade;
    public ColorFadeEffect m_arrowsFade;

    // Audioclets
    public AudioClipData m_countdownAudio3;
    public AudioClipData m_countdownAudio2;
    public AudioClipData m_countdownAudio1;
    public AudioClipData m_countdownAudioGo;

    // Called by GameManager at the start of a racing level
    public void Initialize()
    {
        // Do not show challenge buttons or current challenge info
        m_contentNormal.SetActive(true);

        m_buttonLeaderboard.SetActive(true);
        // Without a current level there is no save data to read, so both fields show a dash.
        if (GameManager.CurrentLevel != null)
        {
            float bestTime = SaveData.GetLevelSaveData(GameManager.CurrentLevel).BestTime;
            int bestScore = SaveData.GetLevelSaveData(GameManager.CurrentLevel).BestScore;
            // BestTime reads as 0 when nothing is stored for the level, so zero or less means the
            // level was never finished. The score is hidden along with it.
            if (bestTime <= 0f)
            {
                // No playthrough, no best scores
                m_bestTimeText.text = "-";
                m_bestScoreText.text = "-";
            }
            else
            {
                m_bestTimeText.text = TimeFormat.GetTimeAsString(bestTime, true, true, true);
                m_bestScoreText.text = bestScore.ToString();
            }
        }
        else
        {
            m_bestTimeText.text = "-";
            m_bestScoreText.text = "-";
        }

        // Show tutorial content
        m_tutorialContent.SetActive(true);
        
        Open();
    }
    public void ShowTutorial()
    {
        m_tutorialContent.SetActive(true);
    }


    // Button handler
    public void StartGame()
    {
        // Hides the preview content before the countdown begins. The coroutine runs on this
        // component, so the component itself stays active.
        m_content.SetActive(false);

        StartCoroutine(Countdown());
    }

    /// <summary>
    /// Counts 3, 2, 1 and the go text, one second each, then hides the countdown, about four
    /// seconds in all. WaitForSeconds uses scaled time, so a changed Time.timeScale stretches or
    /// shortens every step. The race (game state and AI cars) starts with the go text.
    /// </summary>
    IEnumerator Countdown()
    {
        const float delay = 1f;

        // The tutorial and arrow fades start together with the first count.
        m_tutorialFade.StartSequence();
        m_arrowsFade.StartSequence();

        CameraShakeValues shakeValues = new CameraShakeValues(0.03f, 2f);
        SingletonBehaviour<CameraManager>.Instance.Shake(shakeValues);

        m_countdownContent.SetActive(true);

        m_countdown.text = "3";
        SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_countdownAudio3, false);
        yield return new WaitForSeconds(delay);

        m_countdown.text = "2";
        SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_countdownAudio2, false);
        yield return new WaitForSeconds(delay);

        m_countdown.text = "1";
        SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_countdownAudio1, false);
        yield return new WaitForSeconds(delay);

        m_countdown.text = "开始";
        SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_countdownAudioGo, false);
        GameManager.Instance.SetGameState(GameState.Ingame);
        foreach (AICar car in FindObjectsOfType<AICar>())
        {
            car.StartRace();
        }
        yield return new WaitForSeconds(delay);

        m_countdownContent.SetActive(false);
    }
}
