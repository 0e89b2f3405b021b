// Stand-in for Dreamteck Splines' SplineFollower: moves its transform along the spline at followSpeed (units/s) while autoFollow, stops at the end.
using System;
using UnityEngine;

namespace Dreamteck.Splines
{
    public class SplineFollower : MonoBehaviour
    {
        public SplineComputer spline;
        public bool autoFollow = true;
        public float followSpeed = 1f;

        /// <summary>Raised once each time the follower reaches the end of the spline.</summary>
        public event Action onEndReached;

        [SerializeField] double m_percent;
        bool m_endReported;

        /// <summary>Places the follower at a fraction of the spline (clamped to 0..1).</summary>
        public void SetResultPercent(double percent)
        {
            m_percent = percent < 0 ? 0 : (percent > 1 ? 1 : percent);
            m_endReported = m_percent >= 1;
            ApplyPosition();
        }

        void Update()
        {
            if (!autoFollow || spline == null)
            {
                return;
            }

            float length = spline.CalculateLength();
            if (length > 0f)
            {
                m_percent += followSpeed * Time.deltaTime / length;
            }
            m_percent = m_percent < 0 ? 0 : (m_percent > 1 ? 1 : m_percent);
            ApplyPosition();

            if (m_percent >= 1 && !m_endReported)
            {
                m_endReported = true;
                onEndReached?.Invoke();
            }
            else if (m_percent < 1)
            {
                m_endReported = false;
            }
        }

        void ApplyPosition()
        {
            if (spline == null)
            {
                return;
            }
            SplineResult sample = spline.Evaluate(m_percent);
            transform.position = sample.position;
            if (sample.direction != Vector3.zero)
            {
                transform.rotation = Quaternion.LookRotation(sample.direction);
            }
        }
    }
}
