/*
 * Forwards trigger and collision enter events on this object's collider to the OnTrigger and
 * OnCollision delegates, but only for objects that pass the m_triggerType filter.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class OnCollisionProxy : MonoBehaviour
{
    public System.Action<Collider> OnTrigger;
    public System.Action<Collision> OnCollision;
    // triggertype determines which objects trigger the callbacks
    public TriggerType m_triggerType;
    // The identifier index is for comparing to triggerable objects.
    public int m_identifierIndex;

    public enum TriggerType
    {
        Any, Player, IdentifierIndex
    }

    private void OnTriggerEnter(Collider col)
    {
        // With no subscriber, the filter is skipped entirely.
        if (OnTrigger == null)
        {
            return;
        }
        if (ShouldTrigger(col.gameObject))
        {
            OnTrigger(col);
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        if (OnCollision == null)
        {
            return;
        }
        // Collision.gameObject is the other object, so the filter checks what hit this collider.
        if (ShouldTrigger(col.gameObject))
        {
            OnCollision(col);
        }
    }

    private bool ShouldTrigger(GameObject obj)
    {
        if (m_triggerType == TriggerType.Any)
        {
            return true;
        }
        if (m_triggerType == TriggerType.Player && obj.tag == "Player")
        {
            return true;
        }
        // Needs a TriggerableObject on the object itself, not on a parent, with an equal index;
        // for example, a proxy with index 2 fires only for objects whose index is 2.
        if (m_triggerType == TriggerType.IdentifierIndex)
        {
            TriggerableObject trigObject = obj.GetComponent<TriggerableObject>();
            if (! trigObject)
            {
                return false;
            }
            if (trigObject.m_identifierIndex == m_identifierIndex)
            {
                return true;
            }
        }
        return false;
    }
}
