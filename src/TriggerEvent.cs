/*
 * Runs a configurable batch of scene effects when the player or an object with a listed identifier
 * enters this trigger while in game, or when Trigger is called directly, for example by
 * TriggerEventSequence. Trigger starts one coroutine per effect group, and each group waits for
 * its own delay, so the groups fire independently of each other; specific clips and the activation
 * sound start at once. m_activated keeps a trigger from firing more than once, and OnRevive undoes
 * the hide/show, particle and animation changes and clears that flag. Revert undoes only the
 * hide/show and particle changes. The static Skipped flag silences the audio of every instance.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

#pragma warning disable CS1591

public class TriggerEvent : MonoBehaviour
{
    /// <summary>
    /// Shared by every TriggerEvent. While it is true, Trigger plays no activation sound and skips
    /// the event clip, so a BG track that has a clip is played immediately.
    /// </summary>
    public static bool Skipped;

    [Header("Initialization:")]
    public bool m_rewindOnRevive = true;

    /// <summary>
    /// When true, each Trigger reruns all effects, and coroutines from earlier runs keep going
    /// alongside the new ones.
    /// </summary>
    public bool m_allowMultipleRuns;
    public bool m_stopPlayerOnTrigger = true;
    /// <summary>
    /// Read by TriggerEventSequence, which calls Revert once the item's ActiveTime has passed.
    /// </summary>
    public bool m_revertAfter;
    /// <summary>
    /// Set on the first Trigger, so without m_allowMultipleRuns a trigger fires once; a revive that
    /// rewinds the trigger clears it.
    /// </summary>
    private bool m_activated;

    [Header("Triggerers:")]
    public bool m_triggerableByPlayer = true;
    /// <summary>
    /// A null array means only the player can trigger this; an empty array means no object can.
    /// </summary>
    public int[] m_triggerableObjectIdentifiers;

    [Header("Camera Sequence (optional):")]
    public CameraEventSequence m_cameraSequence;

    [Header("Hide and Show objects:")]
    public GameObject[] m_hideObjects;
    public GameObject[] m_showObjects;
    /// <summary>
    /// Like the other delays, this is in seconds of scaled time and is counted from the Trigger
    /// call.
    /// </summary>
    public float m_delayBeforeHideShowObjects;

    [Header("Move objects:")]
    public GameObject[] m_moveObjects;
    /// <summary>
    /// Not normalised, so its length scales the speed: units per second = m_moveDirection *
    /// m_moveSpeed.
    /// </summary>
    public Vector3 m_moveDirection;
    public float m_moveSpeed;
    /// <summary>
    /// Duration of the move in seconds; see MoveObjects for how it is used.
    /// </summary>
    public float m_moveTime;
    public float m_delayBeforeMove;

    [Header("Play and Stop particles:")]
    public ParticleSystem[] m_playParticles;
    public ParticleSystem[] m_stopParticles;
    public float m_delayBeforePlayStopParticles;

    [Header("Play and Stop animations:")]
    public Animation[] m_playAnimations;
    public Animation[] m_stopAnimations;
    public float m_delayBeforePlayStopAnimations;

    [Header("Play Specific Animation Clips:")]
    public AnimationData[] m_specificClips;

    [Header("Play Audio:")]
    public AudioClipData m_eventAudio;

    /// <summary>
    /// Played at this object's position as soon as Trigger runs, with no delay.
    /// </summary>
    public AudioClipDataList m_activationAudio;
    public float m_delayBeforeEventAudio;

    [Header("Start Custom Events:")]
    public UnityEngine.EventSystems.EventTrigger.TriggerEvent[] m_customEvents;
    public float m_delayBeforeCustomEvents;

    [Header("Change BG Track:")]
    public AudioClipData m_bgTrack;

    [Header("Debug:")]
    public KeyCode m_triggerOnKeyCode;
    private bool m_triggerCompleted;

    private void OnTriggerEnter(Collider col)
    {
        if (ShouldTrigger(col.gameObject))
        {
            Trigger();
        }
    }

    private bool ShouldTrigger(GameObject obj)
    {
        // Outside the Ingame state, nothing that enters this trigger can fire it.
        if (SingletonBehaviour<GameManager>.Instance.GameState != GameState.Ingame)
        {
            return false;
        }

        // A Player-tagged object skips the identifier check. If m_triggerableByPlayer is false,
        // the player falls through to that check and needs a TriggerableObject.
        if (m_triggerableByPlayer && obj.tag == "Player")
        {
            return true;
        }

        if (m_triggerableObjectIdentifiers == null)
        {
            return false;
        }

        TriggerableObject trigObj = obj.GetComponent<TriggerableObject>();

        if (trigObj == null)
        {
            return false;
        }

        // only allow identifier objects to trigger this.
        for (int i = 0; i < m_triggerableObjectIdentifiers.Length; i++)
        {
            // Any listed identifier matches, so duplicate entries do no harm.
            if (trigObj.m_identifierIndex == m_triggerableObjectIdentifiers[i])
            {
                return true;
            }
        }

        return false;
    }

    private void OnEnable()
    {
        // OnDisable reads the same flag, so the unsubscribe matches the subscribe as long as the
        // flag is not changed in between.
        if (m_rewindOnRevive)
        {
            GameManager.OnRevive += OnRevive;
        }
    }

    private void OnDisable()
    {
        if (m_rewindOnRevive)
        {
            GameManager.OnRevive -= OnRevive;
        }
    }

    private void OnRevive()
    {
        if (!m_rewindOnRevive)
        {
            return;
        }

        // Clearing this lets the trigger fire again after a revive even without
        // m_allowMultipleRuns.
        m_activated = false;

        // This loop and the ones below are the inverse of HideShowObjects, PlayStopParticles and
        // PlayStopAnimations.
        for (int i = 0; i < m_hideObjects.Length; i++)
        {
            m_hideObjects[i].SetActive(true);
        }

        for (int j = 0; j < m_showObjects.Length; j++)
        {
            m_showObjects[j].SetActive(false);
        }

        for (int k = 0; k < m_playParticles.Length; k++)
        {
            m_playParticles[k].Stop();
        }

        for (int l = 0; l < m_stopParticles.Length; l++)
        {
            m_stopParticles[l].Play();
        }

        for (int m = 0; m < m_playAnimations.Length; m++)
        {
            // Samples each animation's default clip at time 0, which poses the object at the
            // clip's first frame.
            m_playAnimations[m].clip.SampleAnimation(m_playAnimations[m].gameObject, 0f);
        }

        for (int n = 0; n < m_stopAnimations.Length; n++)
        {
            m_stopAnimations[n].Play();
        }

        if (m_specificClips != null)
        {
            for (int i = 0; i < m_specificClips.Length; ++i)
            {
                m_specificClips[i].Rewind();
            }
        }
    }

    /// <summary>
    /// Moves, animations and m_activated are left alone here, so a later Trigger is still blocked
    /// by the run-once rule.
    /// </summary>
    public void Revert()
    {
        for (int i = 0; i < m_hideObjects.Length; i++)
        {
            m_hideObjects[i].SetActive(true);
        }

        for (int j = 0; j < m_showObjects.Length; j++)
        {
            m_showObjects[j].SetActive(false);
        }

        for (int k = 0; k < m_playParticles.Length; k++)
        {
            m_playParticles[k].Stop();
        }

        for (int l = 0; l < m_stopParticles.Length; l++)
        {
            m_stopParticles[l].Play();
        }
    }

    public void Trigger()
    {
        if (!m_allowMultipleRuns && m_activated)
        {
            return;
        }

        // The camera sequence and player stop happen at once, before any delayed effect.
        if (m_cameraSequence)
        {
            m_cameraSequence.Activate();
        }

        if (m_stopPlayerOnTrigger)
        {
            SingletonBehaviour<PlayerCharacter>.Instance.StopForceMove();
        }

        m_activated = true;

        // Each coroutine waits for its own delay, so the order of these calls does not set the
        // order of the effects.
        StartCoroutine(CustomEvents());
        StartCoroutine(HideShowObjects());
        StartCoroutine(MoveObjects());
        StartCoroutine(PlayStopParticles());
        StartCoroutine(PlayStopAnimations());

        if (m_specificClips != null)
        {
            for (int i = 0; i < m_specificClips.Length; ++i)
            {
                m_specificClips[i].Play();
            }
        }

        if (!Skipped)
        {
            SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_activationAudio, transform.position, false);
        }

        // Picks how music changes. Example: with a valid event clip and Skipped false, the BG
        // track is passed to InterruptMusicWithClip after m_delayBeforeEventAudio. With Skipped
        // true, the BG track, if it has a clip, plays at once with no event clip.
        if (m_eventAudio.IsValid && !Skipped)
        {
            StartCoroutine(PlayEventAudioClip(m_bgTrack));
        }
        else if (m_bgTrack.Clip != null)
        {
            SingletonBehaviour<AudioManager>.Instance.PlayMusic(m_bgTrack);
        }

        // disable hazards so we don't accidentally die during sequence
        SingletonBehaviour<PlayerCharacter>.Instance.IsInHazardZone = false;
    }

    private void StartCustomEvents()
    {
        if (m_customEvents == null)
        {
            return;
        }

        // One PointerEventData, built from the current EventSystem, is passed to every listener.
        UnityEngine.EventSystems.PointerEventData eventData = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);

        for (int i = 0; i < m_customEvents.Length; i++)
        {
            m_customEvents[i].Invoke(eventData);
        }
    }

    private IEnumerator CustomEvents()
    {
        yield return new WaitForSeconds(m_delayBeforeCustomEvents);
        StartCustomEvents();
    }

    private IEnumerator HideShowObjects()
    {
        yield return new WaitForSeconds(m_delayBeforeHideShowObjects);

        for (int i = 0; i < m_hideObjects.Length; i++)
        {
            m_hideObjects[i].SetActive(false);
        }

        for (int j = 0; j < m_showObjects.Length; j++)
        {
            m_showObjects[j].SetActive(true);
        }
    }

    private IEnumerator MoveObjects()
    {
        // With no array there is no movement, and the delay is skipped too.
        if (m_moveObjects == null)
        {
            yield break;
        }

        yield return new WaitForSeconds(m_delayBeforeMove);

        float _time = 0;

        // _time goes from 0 to past 1, growing by deltaTime / m_moveTime each frame. Example:
        // m_moveTime 2 at 60 fps adds 1/120 a frame, giving about 121 frames (about 2 s) and a
        // total move of about 2 * m_moveSpeed * m_moveDirection.
        while (_time <= 1f)
        {
            for (int j = 0; j < m_moveObjects.Length; j++)
            {
                m_moveObjects[j].transform.position += m_moveDirection * m_moveSpeed * Time.deltaTime;
            }

            _time += Time.deltaTime / m_moveTime;
            yield return null;
        }
    }

    private IEnumerator PlayStopParticles()
    {
        yield return new WaitForSeconds(m_delayBeforePlayStopParticles);

        for (int j = 0; j < m_playParticles.Length; j++)
        {
            m_playParticles[j].Play();
        }

        for (int j = 0; j < m_stopParticles.Length; j++)
        {
            m_stopParticles[j].Stop();
        }
    }

    private IEnumerator PlayStopAnimations()
    {
        yield return new WaitForSeconds(m_delayBeforePlayStopAnimations);

        for (int j = 0; j < m_playAnimations.Length; j++)
        {
            m_playAnimations[j].Play();
        }

        for (int j = 0; j < m_stopAnimations.Length; j++)
        {
            m_stopAnimations[j].Stop();
        }
    }

    private IEnumerator PlayEventAudioClip(AudioClipData newMusic = null)
    {
        yield return new WaitForSeconds(m_delayBeforeEventAudio);
        // newMusic is handed over to follow the interrupting clip; it may be null.
        SingletonBehaviour<AudioManager>.Instance.InterruptMusicWithClip(m_eventAudio, newMusic);
    }

    /// <summary>
    /// Pairs an Animation component with one clip that is played by name, so the clip has to be
    /// registered on that Animation. Rewind poses the Animation's object at the clip's first frame.
    /// </summary>
    [System.Serializable]
    public class AnimationData
    {
        public Animation Animation;
        public AnimationClip Clip;

        public void Play()
        {
            Animation.Play(Clip.name);
        }

        public void Rewind()
        {
            Clip.SampleAnimation(Animation.gameObject, 0f);
        }
    }
}
