using UnityEngine;

/// <summary>
/// Turns its transform towards TargetRotation while active. After Initialize the target follows the
/// transform's progress from a start node to an end node, blending their rotations.
/// </summary>
public class InterpolateRotations : MonoBehaviour
{
    public Quaternion TargetRotation { get; private set; }

    bool m_active;
    float m_speed = 3.0f;
    Transform m_startNode;
    Transform m_endNode;

    void Awake()
    {
        // Read right after AddComponent as the default camera rotation.
        TargetRotation = transform.rotation;
    }

    public void SetActive(bool active)
    {
        m_active = active;
    }

    public void SetSpeed(float speed)
    {
        m_speed = speed;
    }

    public void SetNewRotationTarget(Quaternion rotation)
    {
        m_startNode = null;
        m_endNode = null;
        TargetRotation = rotation;
    }

    public void Initialize(Transform startNode, Transform endNode)
    {
        m_startNode = startNode;
        m_endNode = endNode;
    }

    /// <summary>
    /// Zeroes the chosen euler axes of the target rotation.
    /// </summary>
    public void ResetAxis(bool x, bool y, bool z)
    {
        Vector3 e = TargetRotation.eulerAngles;
        if (x)
            e.x = 0.0f;
        if (y)
            e.y = 0.0f;
        if (z)
            e.z = 0.0f;
        TargetRotation = Quaternion.Euler(e);
    }

    void Update()
    {
        if (!m_active)
            return;

        if (m_startNode != null && m_endNode != null)
        {
            // Progress is the transform's position projected on the line from start to end node.
            Vector3 line = m_endNode.position - m_startNode.position;
            float t = Mathf.Clamp01(Vector3.Dot(transform.position - m_startNode.position, line) / Vector3.Dot(line, line));
            TargetRotation = Quaternion.Lerp(m_startNode.rotation, m_endNode.rotation, t);
        }

        transform.rotation = Quaternion.Lerp(transform.rotation, TargetRotation, Time.deltaTime * m_speed);
    }
}
