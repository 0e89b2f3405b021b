/*
 * Drives an AI car around a looped list of waypoints with a NavMeshAgent, starting only after
 * StartRace's configured delay. Start caches the agent, its original speed, the rigidbody and the
 * child Car that Update and SetWaypoint rely on. Each frame the rigidbody speed feeds the engine
 * audio. Once a target exists, the car advances when it is within 5 units of it, and its agent
 * speed drops to 60% while the player is at or beyond the slow-down radius.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class AICar : MonoBehaviour
{
    public AIWaypoint[] m_waypoints;
    public float m_delayBeforeStart;
    public float m_slowDownRadius;

    float m_origSpeed;
    Rigidbody m_rb;
    Car m_car;
    NavMeshAgent m_agent;

    AIWaypoint m_waypointTarget;
    int m_currentWaypointIndex;

    void Start()
    {
        m_agent = GetComponent<NavMeshAgent>();
        // Kept so the slow-down always scales from the inspector speed instead of compounding on
        // an already reduced value.
        m_origSpeed = m_agent.speed;
        m_rb = GetComponent<Rigidbody>();
        m_car = GetComponentInChildren<Car>();
        m_car.Initialize();
    }

    public void StartRace()
    {
        StartCoroutine(StartRoutine());
    }

    IEnumerator StartRoutine()
    {
        yield return new WaitForSeconds(m_delayBeforeStart);
        // The waypoint array must be non-empty here; the route always begins at index 0.
        SetWaypoint(m_waypoints[0]);
    }

    void Update()
    {
        float currSpeed = m_rb.velocity.magnitude;
        m_car.EngineAudio(currSpeed);

        // Before the start delay ends there is no target, so only engine audio runs and the wheels
        // are not updated.
        if (m_waypointTarget == null)
            return;

        if (m_waypointTarget.DistanceToWaypoint(transform.position) < 5f)
        {
            NextWaypoint();
        }

        float distFromPlayer = (transform.position - PlayerCar.Instance.transform.position).magnitude;
        // Example: an original speed of 10 gives 6 when the player is at or beyond the radius and
        // 10 when closer.
        if (distFromPlayer >= m_slowDownRadius)
            m_agent.speed = m_origSpeed * .6f;
        else
            m_agent.speed = m_origSpeed;

        m_car.UpdateWheels(currSpeed);
    }

    void SetWaypoint(AIWaypoint wp)
    {
        m_waypointTarget = wp;
        m_agent.SetDestination(wp.Destination);
    }

    void NextWaypoint()
    {
        int waypointCount = m_waypoints.Length;
        m_currentWaypointIndex++;

        // Wraps past the last waypoint, so the route loops; with 3 waypoints the index goes 1, 2,
        // 0.
        m_currentWaypointIndex %= waypointCount;

        SetWaypoint(m_waypoints[m_currentWaypointIndex]);
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            // Bumping into the player pushes this car forward and scales the player's velocity to
            // 85%.
            Vector3 dir = transform.forward * 300;
            m_rb.AddForce(dir, ForceMode.Acceleration);
            PlayerCar.Instance.MultiplyVelocity(0.85f);
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, m_slowDownRadius);
    }
}
