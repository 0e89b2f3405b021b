// Stand-in for Dreamteck Splines' SplineResult: a sample of a spline (position, direction, percent 0..1).
using System;
using UnityEngine;

namespace Dreamteck.Splines
{
    [Serializable]
    public class SplineResult
    {
        public Vector3 position;
        public Vector3 direction;
        public double percent;
    }
}
