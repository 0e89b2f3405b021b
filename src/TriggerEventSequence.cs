/*
 * Plays an ordered list of TriggerEvents: it fires each one, holds it for ActiveTime seconds,
 * reverts it if that item asks for it, and then moves on to the next. The first Trigger also fires
 * the optional initial trigger and camera sequence. m_activated then blocks further entries until
 * a revive clears it and stops the running coroutine. With m_loop set, reaching the end calls
 * Trigger again, which restarts the list without the initial trigger or camera, since the sequence
 * is still marked as activated. StopSequence stops the current run and ends looping.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

#pragma warning disable CS1591

[RequireComponent(typeof(Collider))]
public class TriggerEventSequence : MonoBehaviour
{
    [Header("Camera Sequence (optional):")]
    public CameraEventSequence m_cameraSequence;

    [Header("Initialization:")]
    public bool m_rewindOnRevive = true;

    [Header("Triggerers:")]
    public bool m_triggerableByPlayer = true;
    public int[] m_triggerableObjectIdentifiers;

    [Header("Optional:")]
    public TriggerEvent m_initialTrigger;

    [Header("Sequence:")]
    public float m_delayBeforeSequenceStart;
    [SerializeField]
    public SequenceItem[] m_sequence;
    public bool m_loop;
    private bool m_activated;
    private Coroutine m_sequenceRoutine;

    [Header("Debug:")]
    public KeyCode m_triggerOnKeyCode;

    private void OnTriggerEnter(Collider col)
    {
        // Once the sequence is activated, entries are ignored. Unlike TriggerEvent, there is no
        // game-state check here.
        if (m_activated)
        {
            return;
        }

        if (ShouldTrigger(col.gameObject))
        {
            Trigger();
        }
    }

    private bool ShouldTrigger(GameObject obj)
    {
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
            if (trigObj.m_identifierIndex == m_triggerableObjectIdentifiers[i])
            {
                return true;
            }
        }

        return false;
    }

    private void OnEnable()
    {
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
        // Only this object's state and coroutine are reset; the item TriggerEvents rewind through
        // their own OnRevive handlers.
        m_activated = false;

        if (m_sequenceRoutine != null)
        {
            StopCoroutine(m_sequenceRoutine);
        }
    }

    public void Trigger()
    {
        // Only the first activation, or the first after a revive, fires the initial trigger and
        // camera; loop restarts skip them.
        if (!m_activated)
        {
            if (m_initialTrigger)
            {
                m_initialTrigger.Trigger();
            }

            if (m_cameraSequence)
            {
                m_cameraSequence.Activate();
            }
        }

        m_activated = true;
        // The handle is overwritten, so StopSequence and OnRevive can stop only the most recently
        // started run.
        m_sequenceRoutine = StartCoroutine(EventSequence());
    }

    private IEnumerator EventSequence()
    {
        yield return new WaitForSeconds(m_delayBeforeSequenceStart);

        for (int i = 0; i < m_sequence.Length; i++)
        {
            // TriggerEvent.Trigger applies its own run-once rule, so on later loop passes items
            // without m_allowMultipleRuns do nothing until a revive.
            m_sequence[i].TriggerEvent.Trigger();

            yield return new WaitForSeconds(m_sequence[i].ActiveTime);

            if (m_sequence[i].TriggerEvent.m_revertAfter)
            {
                m_sequence[i].TriggerEvent.Revert();
            }

            // Leaves one extra frame between items.
            yield return null;
        }

        // garbage solution, no other way around
        // since this is all within an IEnumerator
        m_delayBeforeSequenceStart = 0f;

        // start next sequence
        if (m_loop)
        {
            // Starts a new coroutine from inside this one. Because the start delay was set to zero
            // above, later passes, and any run after a revive, begin at once.
            Trigger();
        }
    }

    public void StopSequence()
    {
        if (m_sequenceRoutine != null)
        {
            StopCoroutine(m_sequenceRoutine);
        }

        // The change lasts, so any later Trigger runs the list only once.
        m_loop = false;
    }

    [System.Serializable]
    public class SequenceItem
    {
        public TriggerEvent TriggerEvent;
        /// <summary>
        /// Seconds between firing the item and the optional Revert.
        /// </summary>
        public float ActiveTime;
    }
}
