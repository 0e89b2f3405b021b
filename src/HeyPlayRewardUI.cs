using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HeyPlayRewardUI : SingletonBehaviour<HeyPlayRewardUI> {

    public Text m_sugarAmountText;

    private int m_sugarAmount;

    public GameObject m_content;

    public Animation m_animator;
    public AnimationClip m_appearClip;
    public AnimationClip m_disappearClip;

    private bool m_isOpen;

    public void Initialize( int amount ) {
        m_sugarAmount = amount;
        m_sugarAmountText.text = m_sugarAmount.ToString();
    }

    public void Open() {
        m_content.SetActive( true );

        // With time paused the appear clip would never run, so the scale is set to its final value
        // directly.
        if ( Time.timeScale <= 0f ) {
            // no animation because of pausescreen
            m_animator.transform.localScale = Vector3.one;
        } else {
            m_animator.Play( m_appearClip.name );
        }

        m_isOpen = true;
    }

    /// <summary>
    /// Does nothing unless Open ran first. m_isOpen clears at once, so repeated taps while the
    /// popup closes cannot add the reward twice.
    /// </summary>
    public void Collect() {
        if ( !m_isOpen ) {
            return;
        }
        m_isOpen = false;

        ResourceManager.AddSC( m_sugarAmount );
        if ( SingletonBehaviour<MainMenu>.Instance != null ) {
            SingletonBehaviour<MainMenu>.Instance.PlaySCParticle();
        }

        // Animation clips do not advance while time scale is zero, so the coroutine would wait
        // forever; close instantly instead.
        if ( Time.timeScale <= 0f ) {
            // no animation because of pausescreen
            m_content.SetActive( false );
        } else {
            StartCoroutine( CloseRoutine() );
        }
    }

    /// <summary>
    /// The content stays shown until the disappear clip ends.
    /// </summary>
    private IEnumerator CloseRoutine() {
        m_animator.Play( m_disappearClip.name );
        while ( m_animator.isPlaying ) {
            yield return null;
        }

        m_content.SetActive( false );
        m_isOpen = false;
    }

}
