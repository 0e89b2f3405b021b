/*
 * Fires one UnityEvent list, plus an optional camera sequence, when an allowed object enters this
 * trigger or when Trigger is called. Start puts the collider in trigger mode. ShouldTrigger checks
 * the game state, then the player with optional CustomRequirements, then the identifier list.
 * Trigger runs everything at once with no delays, and without m_allowMultipleRuns it fires only
 * once, since nothing here clears m_activated.
 */
using UnityEngine;
using UnityEngine.EventSystems;

#pragma warning disable CS1591

public class TriggerEventSimple : MonoBehaviour
{
    [Header("Initialization")]
    public bool m_allowMultipleRuns;
    public bool m_stopPlayerOnTrigger = true;
    private bool m_activated;

    [Header("Triggerers")]
    public bool m_triggerableByPlayer = true;
    public int[] m_triggerableObjectIdentifiers;

    [Header("Custom Requirements (optional)")]
    public CustomRequirements m_triggerRequirements;

    [Header("Custom Events (optional)")]
    public EventTrigger.TriggerEvent m_customEvents;

    [Header("Camera Sequence (optional)")]
    public CameraEventSequence m_cameraSequence;

    [Header("Debug (optional)")]
    public KeyCode m_triggerOnKeyCode;

    private void Start()
    {
        Collider col = GetComponent<Collider>();
        if (col)
        {
            // Turns on trigger mode so the collider produces OnTriggerEnter instead of collisions.
            GetComponent<Collider>().isTrigger = true;
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (ShouldTrigger(col.gameObject))
        {
            Trigger();
        }
    }

    private bool ShouldTrigger(GameObject obj)
    {
        if (SingletonBehaviour<GameManager>.Instance.GameState != GameState.Ingame)
        {
            return false;
        }

        // With requirements set, the player must also pass CanTrigger. A player who fails falls
        // through to the identifier check, which then needs a TriggerableObject on the player.
        if (m_triggerRequirements)
        {
            if (m_triggerableByPlayer && obj.tag == "Player" && m_triggerRequirements.CanTrigger(obj))
            {
                return true;
            }
        }
        else if (m_triggerableByPlayer && obj.tag == "Player")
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

    public void Trigger()
    {
        if (!m_allowMultipleRuns && m_activated)
        {
            return;
        }

        if (m_cameraSequence)
        {
            m_cameraSequence.Activate();
        }

        if (m_stopPlayerOnTrigger)
        {
            SingletonBehaviour<PlayerCharacter>.Instance.StopForceMove();
        }

        // start events
        StartCustomEvents();

        m_activated = true;

        // disable hazards so we don't accidentally die during sequence
        SingletonBehaviour<PlayerCharacter>.Instance.IsInHazardZone = false;
        // Runs after the hazard flag is cleared at trigger time.
        SingletonBehaviour<PlayerCharacter>.Instance.UpdateParentingGround();
    }

    private void StartCustomEvents()
    {
        if (m_customEvents == null)
        {
            return;
        }

        // A fresh PointerEventData from the current EventSystem is passed to the listeners as
        // their argument.
        UnityEngine.EventSystems.PointerEventData eventData = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
        m_customEvents.Invoke(eventData);
    }
}
