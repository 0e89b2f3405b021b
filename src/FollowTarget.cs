using UnityEngine;

/// <summary>
/// Moves its transform smoothly after a target each frame (the camera follower).
/// </summary>
public class FollowTarget : MonoBehaviour
{
    #region Inspector

    // Smoothing in frames: a larger value follows more softly, a smaller one more tightly.
    public float m_speed;

    #endregion Inspector

    Transform m_target;
    bool m_followRotation;
    bool m_followPosition;
    Vector3 m_velocity;

    public void Initialize(float speed, Transform target, bool followRotation, bool followPosition)
    {
        m_speed = speed;
        m_target = target;
        m_followRotation = followRotation;
        m_followPosition = followPosition;
    }

    void LateUpdate()
    {
        if (m_target == null)
            return;

        if (m_followPosition)
            transform.position = Vector3.SmoothDamp(transform.position, m_target.position, ref m_velocity, Time.deltaTime * m_speed);

        if (m_followRotation)
            transform.rotation = Quaternion.Lerp(transform.rotation, m_target.rotation, Time.timeScale / m_speed);
    }
}
