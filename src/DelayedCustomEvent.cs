using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Invokes a custom event after a set amount of time
/// </summary>
public class DelayedCustomEvent : MonoBehaviour {

	public float m_delayBeforeEvent;
	public EventTrigger.TriggerEvent m_customEventOnCarry;

	/// <summary>
	/// Activates the delayed event
	/// </summary>
	public void Activate()
	{
		StartCoroutine (DelayedEvents ());
	}

	/// <summary>
	/// Delays the events and then invokes it
	/// </summary>
	private IEnumerator DelayedEvents()
	{
		// Each Activate starts its own timer, so the event fires once per call.
		yield return new WaitForSeconds (m_delayBeforeEvent);

		// The event takes BaseEventData, so a new PointerEventData with no pointer details is
		// passed in.
		PointerEventData eventData = new PointerEventData (EventSystem.current);
        m_customEventOnCarry.Invoke(eventData);
	}
}
