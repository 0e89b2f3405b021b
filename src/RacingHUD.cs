/*
 * Racing HUD that rewrites the points, timer, rank and lap texts every frame in Racing mode. It
 * plays short animations when the game manager raises its points-added and lap-added events.
 * Handlers subscribe in OnEnable and unsubscribe in OnDisable, so a disabled HUD gets no events.
 * OnGameOver hides the four stat groups.
 */
using UnityEngine;
using UnityEngine.UI;

public class RacingHUD : MonoBehaviour
{
    public GameObject m_content;
    public GameObject m_contentRegular;
    public GameObject m_contentChallenge;

    public Text m_pointsText;
    public Text[] m_rankTexts;
    public Text[] m_timerTexts;
    public Text[] m_lapTexts;

    public GameObject m_contentPoints;
    public GameObject m_contentTimer;
    public GameObject m_contentLaps;
    public GameObject m_contentRank;

    public Animation m_pointsAnimator;
    public Animation m_lapsAnimator;

    void OnEnable()
    {
        GameManager.OnPointsAdded += AnimatePoints;
        GameManager.OnLapAdded += AnimateLaps;
    }

    void OnDisable()
    {
        GameManager.OnPointsAdded -= AnimatePoints;
        GameManager.OnLapAdded -= AnimateLaps;
    }

    public void SetActive(bool active)
    {
        m_content.SetActive(active);
        // Regular content is turned on regardless of the argument; challenge content is not
        // touched here.
        m_contentRegular.SetActive(true);
    }

    void Update()
    {
        if (GameManager.GameMode != GameMode.Racing)
        {
            return;
        }

        m_pointsText.text = GameManager.Instance.Points.ToString();

        string time = TimeFormat.GetTimeAsString(GameManager.Instance.PlayTimer, true, true, true);
        SetStringToText(time, m_timerTexts);

        string rankText = string.Empty;
        // Ranks 0 to 2 map to labels; any other rank leaves the text empty.
        switch (PlayerCar.Instance.Rank)
        {
            case 0: rankText = "1st"; break;
            case 1: rankText = "2nd"; break;
            case 2: rankText = "3rd"; break;
        }

        SetStringToText(rankText, m_rankTexts);

        int lap = GameManager.Instance.Lap;
        // Clamped to 1 through Laps: with 3 laps, a value of 0 shows "1/3" and a value of 4 shows
        // "3/3".
        lap = Mathf.Clamp(lap, 1, RacingLevelData.Instance.Laps);
        string lapText = lap + "/" + RacingLevelData.Instance.Laps;
        SetStringToText(lapText, m_lapTexts);
    }

    public void OnGameOver()
    {
        m_contentPoints.SetActive(false);
        m_contentTimer.SetActive(false);
        m_contentLaps.SetActive(false);
        m_contentRank.SetActive(false);
    }

    void AnimatePoints()
    {
        m_pointsAnimator.Play();
    }


    void AnimateLaps()
    {
        // Compares the unclamped lap count, so the final-lap effect plays only when Lap exactly
        // equals Laps.
        if (GameManager.Instance.Lap == RacingLevelData.Instance.Laps)
            IngameUIManager.Instance.DeathCauseEffect.AnimateFinalLap();

        m_lapsAnimator.Play();
    }

    private void SetStringToText(string str, Text[] texts)
    {
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].text = str;
        }
    }
}
