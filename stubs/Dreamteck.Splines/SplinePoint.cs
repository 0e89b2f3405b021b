// Stand-in for Dreamteck Splines' SplinePoint: a control point of a spline (position only).
using System;
using UnityEngine;

namespace Dreamteck.Splines
{
    [Serializable]
    public struct SplinePoint
    {
        public Vector3 position;

        public SplinePoint(Vector3 position)
        {
            this.position = position;
        }
    }
}
