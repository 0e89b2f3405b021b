/*
 * Turns this object gradually toward a target raised by m_heightOffset, and can hold any local
 * Euler axis at its value from when Initialize ran. Nothing turns until Initialize runs, from
 * Start when m_initializeOnStart is set or from other code; Stop halts turning until Initialize is
 * called again.
 */
using UnityEngine;

public class LookAt : MonoBehaviour
{
    public bool m_initializeOnStart = true;
    public bool m_rotateXAxis = true;
    public bool m_rotateYAxis = true;
    public bool m_rotateZAxis = true;
    public Transform m_target;
    public float m_heightOffset;
    public float m_speed;

    private bool m_initialized;
    private Vector3 m_startEuler = Vector3.zero;

    private void Start()
    {
        if (m_initializeOnStart)
        {
            Initialize();
        }
    }

    public void Initialize()
    {
        m_initialized = true;
        m_startEuler = transform.localEulerAngles;
    }

    private void Update()
    {
        if (!m_initialized)
        {
            return;
        }

        Vector3 trackPos = m_target.position;
        trackPos.y += m_heightOffset;
        Vector3 pos = transform.position;
        Vector3 dir = trackPos - pos;
        Quaternion trackRot = Quaternion.LookRotation(dir);

        // Quaternion.Lerp clamps the factor to 1; for example, m_speed 5 at a 0.02 s frame covers
        // 10% of the remaining rotation.
        transform.rotation = Quaternion.Lerp(transform.rotation, trackRot, m_speed * Time.deltaTime);
        Vector3 euler = transform.localEulerAngles;

        // Locked axes are restored after the blend, so they cannot drift from the captured angles.
        if (!m_rotateXAxis)
        {
            euler.x = m_startEuler.x;
        }

        if (!m_rotateYAxis)
        {
            euler.y = m_startEuler.y;
        }

        if (!m_rotateZAxis)
        {
            euler.z = m_startEuler.z;
        }

        transform.localEulerAngles = euler;
    }

    public void Stop()
    {
        m_initialized = false;
    }
}
