/*
 * Shows and hides a child content object with optional appear and disappear clips, and reports to
 * the scene's PopupManager while a transition runs. Open and Close set the manager's acting flag,
 * play a clip, and start a coroutine that clears the flag once the Animation stops playing. Close
 * also hides the content at that point. Only one transition coroutine is kept at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Popup : MonoBehaviour
{
    [Header("Parent GameObject for all of the popup's content")]
    public GameObject m_content;

    [Header("Animations (optional)")]
    public Animation m_animator;
    public AnimationClip m_appearAnimation;
    public AnimationClip m_disappearAnimation;

    private PopupManager m_popupManager;

    /// <summary>
    /// Set true in Start; both Open and PopupManager.OpenPopup refuse while it is false.
    /// </summary>
    public virtual bool ReadyToOpen { get; private set; }

    private Coroutine m_onGoingRoutine;

    public virtual void Start()
    {
        m_popupManager = FindObjectOfType<PopupManager>();
        if (m_popupManager == null)
        {
            Debug.LogError("Couldn't find Popup Manager!");
        }
        if (m_animator != null)
        {
            SetClips(m_animator, m_appearAnimation, m_disappearAnimation);
        }

        // This only logs an error. Start hides m_content, and hiding the popup's own object would
        // also stop the coroutines running on it.
        if (m_content == gameObject)
        {
            Debug.LogError("Popup Content node cannot be the same than the Popup itself. Define a child under this one.");
        }

        SetReadiness(true);
        m_content.SetActive(false);
    }

    public void SetReadiness(bool ready)
    {
        ReadyToOpen = ready;
    }

    public void SetClips(Animation animator, AnimationClip appear, AnimationClip disappear)
    {
        m_animator = animator;
        if (appear != null)
        {
            // Each clip is added under its own name so that PlayAnimation's Play(clip.name) can
            // find it.
            m_animator.AddClip(appear, appear.name);
            m_appearAnimation = appear;
        }
        if (disappear != null)
        {
            m_animator.AddClip(disappear, disappear.name);
            m_disappearAnimation = disappear;
        }
    }

    public virtual void Open()
    {
        if (!ReadyToOpen) return;

        m_content.SetActive(true);
        m_popupManager.SetPopupActing(true);
        PlayAnimation(m_appearAnimation);

        // Stopping the earlier routine first keeps an old CloseSequence from hiding the content
        // after a quick reopen.
        StopOnGoingRoutine();
        m_onGoingRoutine = StartCoroutine(OpenSequence());
    }

    private IEnumerator OpenSequence()
    {
        // With no appear clip, this routine clears the acting flag inside StartCoroutine itself,
        // before Open returns.
        if (m_appearAnimation != null)
        {
            while (m_animator.isPlaying)
            {
                yield return null;
            }
        }
        m_popupManager.SetPopupActing(false);
    }

    public virtual void Close()
    {
        m_popupManager.SetPopupActing(true);
        PlayAnimation(m_disappearAnimation);

        StopOnGoingRoutine();
        m_onGoingRoutine = StartCoroutine(CloseSequence());
    }

    private IEnumerator CloseSequence()
    {
        if (m_disappearAnimation != null)
        {
            while (m_animator.isPlaying)
            {
                yield return null;
            }
        }
        m_popupManager.SetPopupActing(false);
        // The content is hidden only after the disappear clip ends, so the clip plays on visible
        // content.
        m_content.SetActive(false);
    }

    private void PlayAnimation(AnimationClip clip)
    {
        // Both clips are optional, so an empty one plays nothing.
        if (m_animator != null && clip != null)
        {
            m_animator.Play(clip.name);
        }
    }

    private void StopOnGoingRoutine()
    {
        if (m_onGoingRoutine != null)
        {
            StopCoroutine(m_onGoingRoutine);
        }
    }
}
