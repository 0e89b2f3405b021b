/*
 * Drives a physics projectile: a launch impulse with random spin, then a constant acceleration
 * until the first collision. Each collision turns gravity on, disables an optional DeathObject and
 * fires custom events. The launch comes from Start when m_shootOnStart is set, or from a caller
 * using ShootDefault or ShootWithForce.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Rigidbody))]
public class Projectile : MonoBehaviour {
    public float m_shootingForce;
    public float m_shootingUpForce;
    public Vector3 m_constantForce;
    /// <summary>
    /// Each axis of the spin is drawn separately from the range -value to +value, in radians per
    /// second.
    /// </summary>
    public float m_angularVelocity;

    [Range(0,1)]
    public float m_multiplyVelocityOnCollision = 1;

    [Header("Optional: Disable DeathObject on Collision:")]
    public DeathObject m_disableDeathObjectOnCollision;

    [Header("Optional: Custom events on Collision:")]
    public EventTrigger.TriggerEvent m_customEvents;

    private Rigidbody m_rb;

    public bool m_shootOnStart = true;
    public bool m_destroyAfter = true;
    public float m_destroyAfterSeconds = 10f;

    private bool m_collided;

    // Use this for initialization
    void Awake ()
    {
        // Awake runs during Instantiate, so m_rb is ready when a spawner calls a shoot method
        // right after instantiating.
        m_rb = GetComponent<Rigidbody>();
    }

    void Start()
    {
        if (m_shootOnStart)
        {
            ShootDefault();
        }
    }

    void StartCustomEvents()
    {
        if (m_customEvents == null)
            return;

        // The trigger event takes event data, so a fresh PointerEventData on the current
        // EventSystem is passed.
        PointerEventData dat = new PointerEventData(EventSystem.current);
        m_customEvents.Invoke(dat);
    }

    public void ShootDefault()
    {
        // An impulse changes velocity by force divided by mass. For example, forces of 10 forward
        // and 2 up on a 2 kg body give 5 forward and 1 up at once.
        m_rb.AddForce(transform.forward * m_shootingForce + Vector3.up * m_shootingUpForce, ForceMode.Impulse);

        float x = Random.Range(-(m_angularVelocity), m_angularVelocity);
        float y = Random.Range(-(m_angularVelocity), m_angularVelocity);
        float z = Random.Range(-(m_angularVelocity), m_angularVelocity);
        m_rb.angularVelocity = new Vector3(x, y, z);

        if (m_destroyAfter)
        {
            // The destroy countdown starts at launch, not at spawn.
            Destroy(gameObject, m_destroyAfterSeconds);
        }
    }

    public void ShootWithForce(Vector3 force)
    {
        m_rb.AddForce(force, ForceMode.Impulse);

        float x = Random.Range(-(m_angularVelocity), m_angularVelocity);
        float y = Random.Range(-(m_angularVelocity), m_angularVelocity);
        float z = Random.Range(-(m_angularVelocity), m_angularVelocity);
        m_rb.angularVelocity = new Vector3(x, y, z);

        if (m_destroyAfter)
        {
            Destroy(gameObject, m_destroyAfterSeconds);
        }
    }

    private void FixedUpdate()
    {
        if (m_collided)
        {
            return;
        }

        // Acceleration mode ignores mass, so every projectile drifts the same way whatever its
        // weight.
        m_rb.AddForce(m_constantForce, ForceMode.Acceleration);
    }

    private void OnCollisionEnter(Collision col)
    {
        // Velocity is scaled only at the first contact; later collisions leave it alone.
        if(!m_collided)
            m_rb.velocity *= m_multiplyVelocityOnCollision;

        m_collided = true;

        if (m_disableDeathObjectOnCollision)
        {
            m_disableDeathObjectOnCollision.Disable();
        }

        if (m_rb)
        {
            m_rb.useGravity = true;
        }

        StartCustomEvents();
    }
}
