/*
 * Shows the player's special-ability cooldown as a slider fraction and plays a one-off ready
 * animation with sound when the cooldown completes. Each frame it reads the cooldown length and
 * counter from the PlayerCharacter singleton. If a dash purchase is saved at Start, the display is
 * hidden and Update stops changing it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpecialCooldownTimer : MonoBehaviour
{
    public GameObject m_content;
    public Slider m_timer;
    public Animation m_readyAnimation;

    private bool m_dashPurchased;

    private bool m_canAnimate;

    public AudioClipData m_dashReadyAudio;

    void Start()
    {
        m_canAnimate = true;

        if (SaveData.IsDashPurchased())
        {
            m_dashPurchased = true;
            m_content.SetActive(false);
        }
    }

    void Update()
    {
        if (m_dashPurchased)
        {
            return;
        }

        float cooldown = SingletonBehaviour<PlayerCharacter>.Instance.m_specialCooldown;
        float counter = SingletonBehaviour<PlayerCharacter>.Instance.SpecialCooldownTimer;

        m_timer.value =  counter / cooldown;

        // Visible only while still recharging and in game; once the bar is full the content hides.
        m_content.SetActive(m_timer.value < 1.0f && SingletonBehaviour<GameManager>.Instance.GameState == GameState.Ingame);

        // Fires only within 0.1 s after the counter passes the cooldown, for example between 5.0
        // and 5.1 for a 5 s cooldown; m_canAnimate blocks re-entry while the sequence runs.
        if (counter > cooldown && counter < cooldown + 0.1f && m_canAnimate)
        {
            m_canAnimate = false;
            AnimateReady();
        }
    }

    void AnimateReady()
    {
        StartCoroutine(ReadySequence());
    }

    IEnumerator ReadySequence()
    {
        if (SingletonBehaviour<GameManager>.Instance.GameState != GameState.Ingame)
        {
            m_canAnimate = true;
            yield break;
        }

        SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_dashReadyAudio);

        m_readyAnimation.gameObject.SetActive(true);
        m_readyAnimation.Play();

        while (m_readyAnimation.isPlaying)
        {
            yield return null;
        }

        m_readyAnimation.gameObject.SetActive(false);

        m_canAnimate = true;
    }
}
