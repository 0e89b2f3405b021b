/*
 * Eases this object's rotation during each LateUpdate toward the player character's position plus
 * m_offset, until SetActive(false) pauses it.
 */
using UnityEngine;

public class LookAtPlayer : MonoBehaviour
{
    private Transform m_target;
    private bool m_active = true;
    public float m_speed;
    public Vector3 m_offset;

    private void Start()
    {
        m_target = PlayerCharacter.Instance.transform;
    }

    private void LateUpdate()
    {
        if (!m_active)
        {
            return;
        }

        Vector3 dir = (m_target.position + m_offset) - transform.position;
        Quaternion rot = Quaternion.LookRotation(dir);
        // The blend factor uses Time.timeScale instead of frame time, so turning stops while
        // timeScale is zero.
        transform.rotation = Quaternion.Lerp(transform.rotation, rot, Time.timeScale * m_speed);
    }

    public void SetActive(bool active)
    {
        m_active = active;
    }
}
