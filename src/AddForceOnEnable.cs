/*
 * On each enable, kicks the rigidbody with one impulse. The direction is either random, with each
 * axis in -1..1 so its length varies up to about 1.73 times the strength, or the local direction
 * turned into world space.
 */
using UnityEngine;

public class AddForceOnEnable : MonoBehaviour
{
    public Rigidbody m_rigidBody;
    public bool m_AddRandomForce;
    public float m_forceStrength;
    public Vector3 m_forceDirection;

    void OnEnable()
    {
        if (m_AddRandomForce)
            m_rigidBody.AddForce(new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * m_forceStrength, ForceMode.Impulse);
        else
            m_rigidBody.AddForce(transform.TransformDirection(m_forceDirection) * m_forceStrength, ForceMode.Impulse);
    }
}
