/*
 * Thin wrappers that play the spinner's tick, win, page-appear and page-disappear clips through
 * the AudioManager singleton.
 */
using UnityEngine;

public class SpinnerAudio : MonoBehaviour
{
    public AudioClipData m_spinningTick;
    public AudioClipData m_normalWin;
    public AudioClipData m_bigWin;

    public AudioClipData m_pageAppear;
    public AudioClipData m_pageDisappear;

    public void PlayTick()
    {
        SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_spinningTick);
    }

    public void PlayWinAudio(bool bigWin)
    {
        // SpinSequence passes true when a ring lands on index 0, which selects m_bigWin instead of
        // m_normalWin.
        if(bigWin)
        {
            SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_bigWin);
        }
        else
        {
            SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_normalWin);
        }
    }

    public void PlayAppear()
    {
        SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_pageAppear);
    }

    public void PlayDisappear()
    {
        SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_pageDisappear);
    }
}
