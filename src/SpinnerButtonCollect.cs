/*
 * Shows a prize amount and, on Collect, adds it through ResourceManager.AddSC, plays particle and
 * sound feedback, then closes the SpinnerPage singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpinnerButtonCollect : MonoBehaviour
{
    public Text m_prize;
    private int m_prizeAmount;

    public ParticleSystem m_collectParticle;
    public AudioClipData m_collectAudio;

    public void Initialize(int prize)
    {
        m_prize.text = prize.ToString();
        m_prizeAmount = prize;
    }

    public void Collect()
    {
        // Adds 0 if Initialize was never called, since m_prizeAmount keeps its default value.
        ResourceManager.AddSC(m_prizeAmount);
        m_collectParticle.Play();
        SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_collectAudio);

        SingletonBehaviour<SpinnerPage>.Instance.Close();
    }
}
