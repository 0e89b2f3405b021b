// Stand-in for Dreamteck Splines' SplineComputer: a polyline through world-space points, evaluated and projected by length.
using UnityEngine;

namespace Dreamteck.Splines
{
    /// <summary>
    /// Points are joined only by straight segments here; Dreamteck Splines also offers curved
    /// spline types, such as Catmull-Rom, so positions between the points differ from the
    /// library's.
    /// </summary>
    public class SplineComputer : MonoBehaviour
    {
        [SerializeField] SplinePoint[] m_points = new SplinePoint[0];
        [SerializeField] bool m_closed;

        public void SetPoints(SplinePoint[] points)
        {
            m_points = points != null ? (SplinePoint[])points.Clone() : new SplinePoint[0];
        }

        /// <summary>Joins the last point back to the first.</summary>
        public void Close()
        {
            m_closed = true;
        }

        public float CalculateLength()
        {
            float length = 0f;
            for (int i = 0; i < SegmentCount; i++)
            {
                length += Vector3.Distance(PointAt(i), PointAt(i + 1));
            }
            return length;
        }

        /// <summary>The point and direction at a fraction (0..1) of the length.</summary>
        public SplineResult Evaluate(double percent)
        {
            SplineResult result = new SplineResult();
            result.percent = percent < 0 ? 0 : (percent > 1 ? 1 : percent);
            if (m_points.Length == 0)
            {
                return result;
            }
            if (m_points.Length == 1)
            {
                result.position = m_points[0].position;
                return result;
            }

            float target = (float)result.percent * CalculateLength();
            for (int i = 0; i < SegmentCount; i++)
            {
                Vector3 a = PointAt(i);
                Vector3 b = PointAt(i + 1);
                float segment = Vector3.Distance(a, b);
                if (target <= segment || i == SegmentCount - 1)
                {
                    float t = segment > 0f ? Mathf.Clamp01(target / segment) : 0f;
                    result.position = Vector3.Lerp(a, b, t);
                    result.direction = (b - a).normalized;
                    return result;
                }
                target -= segment;
            }
            return result;
        }

        /// <summary>The nearest point of the spline to the given world point.</summary>
        public SplineResult Project(Vector3 point)
        {
            SplineResult best = new SplineResult();
            if (m_points.Length == 0)
            {
                return best;
            }
            if (m_points.Length == 1)
            {
                best.position = m_points[0].position;
                return best;
            }

            float total = CalculateLength();
            float travelled = 0f;
            float bestDistance = float.MaxValue;
            for (int i = 0; i < SegmentCount; i++)
            {
                Vector3 a = PointAt(i);
                Vector3 b = PointAt(i + 1);
                Vector3 ab = b - a;
                float segment = ab.magnitude;
                float t = segment > 0f ? Mathf.Clamp01(Vector3.Dot(point - a, ab) / (segment * segment)) : 0f;
                Vector3 onSegment = a + ab * t;
                float distance = Vector3.Distance(point, onSegment);
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    best.position = onSegment;
                    best.direction = segment > 0f ? ab / segment : Vector3.zero;
                    best.percent = total > 0f ? (travelled + segment * t) / total : 0.0;
                }
                travelled += segment;
            }
            return best;
        }

        int SegmentCount
        {
            get { return m_points.Length < 2 ? 0 : (m_closed ? m_points.Length : m_points.Length - 1); }
        }

        Vector3 PointAt(int index)
        {
            return m_points[index % m_points.Length].position;
        }
    }
}
