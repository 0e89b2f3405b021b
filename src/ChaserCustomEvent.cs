/*
 * Exposes two public actions: PlayAudio plays audioSet once, and InitializeChaser starts the
 * chaser and then turns this object off.
 */
using Dreamteck.Splines;
using UnityEngine;
using UnityEngine.SceneManagement;
public class ChaserCustomEvent : MonoBehaviour
{
    public AudioClipData audioSet;
    public ChaserGeneric chaserGeneric;

    public void PlayAudio()
    {
        AudioManager.Instance.PlaySFX(audioSet);
    }

    public void InitializeChaser()
    {
        // The chaser is activated first so that its OnEnable caches the SplineFollower that
        // InitializeFollow uses.
        chaserGeneric.gameObject.SetActive(true);
        chaserGeneric.InitializeFollow();
        this.gameObject.SetActive(false);
    }
}
