// Stand-in for Dreamteck Splines' SplineProjector: projects its target (or itself) onto the spline.
using UnityEngine;

namespace Dreamteck.Splines
{
    public class SplineProjector : MonoBehaviour
    {
        public SplineComputer spline;
        /// <summary>The transform to project; this transform when not set.</summary>
        public Transform projectTarget;

        /// <summary>The nearest point of the spline to the target, computed when read.</summary>
        public SplineResult projectResult
        {
            get
            {
                if (spline == null)
                {
                    return new SplineResult();
                }
                Transform target = projectTarget != null ? projectTarget : transform;
                return spline.Project(target.position);
            }
        }
    }
}
