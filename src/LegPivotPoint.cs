using UnityEngine;

/// <summary>
/// One leg of a character: the point the figure turns around while this leg is planted, and the
/// ground query under the foot.
/// </summary>
public class LegPivotPoint : MonoBehaviour
{
    public enum Side
    {
        Left,
        Right
    }

    public enum GroundType
    {
        None,
        Stable,
        Moving
    }

    #region Inspector

    public Side LegSide;
    public ParticleSystem m_stepParticle;

    [Header("Ground query:")]
    // The ray starts this far above the foot and reaches this far below it.
    public float m_rayStartHeight = 0.5f;
    public float m_groundCheckDistance = 0.5f;
    // Only colliders with these tags are ground; moving ground carries the figure along.
    public string m_groundTag = "Ground";
    public string m_movingGroundTag = "MovingGround";

    #endregion Inspector

    public Vector3 GetPivotPoint()
    {
        return transform.position;
    }

    public GroundType IntersectsGroundType()
    {
        RaycastHit ground;
        if (!GroundBelow(transform.position, out ground))
            return GroundType.None;

        return ground.collider.CompareTag(m_movingGroundTag) ? GroundType.Moving : GroundType.Stable;
    }

    public Transform GetIntersectingMovingGroundObject()
    {
        RaycastHit ground;
        if (GroundBelow(transform.position, out ground) && ground.collider.CompareTag(m_movingGroundTag))
            return ground.collider.transform;

        return null;
    }

    /// <summary>
    /// The ground point under this foot at the height of the given point; the given point itself
    /// when there is no ground.
    /// </summary>
    public Vector3 HitpointToGround(Vector3 point)
    {
        RaycastHit ground;
        if (GroundBelow(new Vector3(transform.position.x, point.y, transform.position.z), out ground))
            point.y = ground.point.y;

        return point;
    }

    public void PlayStepParticle()
    {
        m_stepParticle.Play();
    }

    bool GroundBelow(Vector3 foot, out RaycastHit ground)
    {
        Vector3 origin = foot + Vector3.up * m_rayStartHeight;
        float distance = m_rayStartHeight + m_groundCheckDistance;

        // Anything that is not ground (the figure's own colliders, pickups, triggers) is passed
        // through by casting again from just below it.
        while (Physics.Raycast(origin, Vector3.down, out ground, distance))
        {
            if (ground.collider.CompareTag(m_groundTag) || ground.collider.CompareTag(m_movingGroundTag))
                return true;

            float step = ground.distance + 0.01f;
            origin += Vector3.down * step;
            distance -= step;
        }
        return false;
    }
}
