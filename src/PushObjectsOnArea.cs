/*
 * Moves every tracked object in a trigger volume by a constant velocity each frame. Trigger enter
 * and exit add and remove objects from a set, and LateUpdate then shifts each one's transform
 * directly, without physics. A collider tagged Player always stands for the PlayerCharacter
 * singleton's GameObject, so the player is tracked as one object however many of its colliders
 * touch the area. With m_onlyAffectPlayer set, only that object is tracked and the ignore list is
 * not checked.
 */
using System.Collections.Generic;
using UnityEngine;

public class PushObjectsOnArea : MonoBehaviour
{
    /// <summary>
    /// A velocity in world units per second: (0, 0, 2) moves each object 2 units along +Z per
    /// second, whatever the frame rate.
    /// </summary>
    public Vector3 m_pushForce;
    public bool m_onlyAffectPlayer;
    public GameObject[] m_ignoreObjects;

    /// <summary>
    /// A set, so a second enter for an object already inside adds no second entry and does not
    /// double the push.
    /// </summary>
    HashSet<GameObject> m_objectsInArea = new HashSet<GameObject>();


    void LateUpdate()
    {
        foreach (var item in m_objectsInArea)
        {
            // Unity's == reports destroyed objects as null, so entries destroyed while inside are
            // skipped. They stay in the set until an exit removes them.
            if (item == null)
                continue;

            // The position is written straight to the transform, so a Rigidbody or
            // CharacterController on the object is not involved.
            var pos = item.transform.position;
            pos += m_pushForce * Time.deltaTime;
            item.transform.position = pos;
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if(m_onlyAffectPlayer)
        {
            if(col.tag == "Player")
            {
                // The singleton's GameObject is added rather than the collider's own, so a
                // Player-tagged child collider still moves the whole character.
                m_objectsInArea.Add(SingletonBehaviour<PlayerCharacter>.Instance.gameObject);
            }
        }
        else
        {
            // Ignored objects are neither added nor removed, so they never need matching exit
            // handling.
            if (IsIgnoreObject(col.gameObject))
                return;

            if (col.tag == "Player")
            {
                m_objectsInArea.Add(SingletonBehaviour<PlayerCharacter>.Instance.gameObject);
            }
            else
            {
                m_objectsInArea.Add(col.gameObject);
            }
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if(m_onlyAffectPlayer)
        {
            if(col.tag == "Player")
            {
                m_objectsInArea.Remove(SingletonBehaviour<PlayerCharacter>.Instance.gameObject);
            }
        }
        else
        {
            if (IsIgnoreObject(col.gameObject))
                return;

            if (col.tag == "Player")
            {
                m_objectsInArea.Remove(SingletonBehaviour<PlayerCharacter>.Instance.gameObject);
            }
            else
            {
                m_objectsInArea.Remove(col.gameObject);
            }
        }
    }

    /// <summary>
    /// Compares by reference against every entry in m_ignoreObjects and returns false when the
    /// array is empty.
    /// </summary>
    bool IsIgnoreObject(GameObject obj)
    {
        for (int i = 0; i < m_ignoreObjects.Length; i++)
        {
            if (obj == m_ignoreObjects[i])
                return true;
        }

        return false;
    }
}
