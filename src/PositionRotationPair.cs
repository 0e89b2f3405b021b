/*
 * Keeps a position and a rotation together; the parameterless constructor gives the origin with no
 * rotation.
 */
using UnityEngine;

public class PositionRotationPair {
    public Vector3 Position;
    public Quaternion Rotation;

    public PositionRotationPair()
    {
        Position = Vector3.zero;
        Rotation = Quaternion.identity;
    }
    public PositionRotationPair(Vector3 pos, Quaternion rot)
    {
        Position = pos;
        Rotation = rot;
    }
}
