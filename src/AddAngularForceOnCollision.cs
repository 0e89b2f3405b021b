/*
 * On a collision with anything not tagged Ground, pops the rigidbody upward and spins it hard
 * about the world forward axis.
 */
using UnityEngine;

public class AddAngularForceOnCollision : MonoBehaviour
{
    Rigidbody m_rb;

    void Start()
    {
        m_rb = GetComponent<Rigidbody>();
    }

    void OnCollisionEnter(Collision col)
    {
        if (col.collider.tag != "Ground")
        {
            m_rb.AddForce(Vector3.up * 250);
            m_rb.AddTorque(Vector3.forward * 10000, ForceMode.Acceleration);
        }
    }
}
