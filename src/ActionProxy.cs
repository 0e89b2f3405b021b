/*
 * When the DestroyableObject on the same object raises OnDestroy, this activates the show list,
 * deactivates the hide list, plays each animation entry and invokes the inspector-assigned custom
 * events. The handler is subscribed in OnEnable and removed in OnDisable, so it only reacts while
 * enabled.
 */
using UnityEngine;

public class ActionProxy : MonoBehaviour
{
    public enum ActionType
    {
        DestroyableObject,
    }

    public ActionType m_type;

    public GameObject[] m_showObjects;
    public GameObject[] m_hideObjects;
    public TriggerEvent.AnimationData[] m_playAnimations;
    public UnityEngine.EventSystems.EventTrigger.TriggerEvent m_customEvents;

    DestroyableObject dObj;

    void OnEnable()
    {
        if (m_type == ActionType.DestroyableObject)
        {
            dObj = GetComponent<DestroyableObject>();
            dObj.OnDestroy += Trigger;
        }
    }

    void OnDisable()
    {
        dObj.OnDestroy -= Trigger;
    }

    void Trigger()
    {
        for (int i = 0; i < m_showObjects.Length; i++)
        {
            m_showObjects[i].SetActive(true);
        }

        for (int i = 0; i < m_hideObjects.Length; i++)
        {
            m_hideObjects[i].SetActive(false);
        }

        for (int i = 0; i < m_playAnimations.Length; i++)
        {
            m_playAnimations[i].Play();
        }

        StartCustomEvents();
    }

    void StartCustomEvents()
    {
        if (m_customEvents == null)
            return;

        // The event's Invoke takes event data, so a pointer event for the current EventSystem is
        // built just to satisfy that signature.
        var data = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
        m_customEvents.Invoke(data);
    }
}
