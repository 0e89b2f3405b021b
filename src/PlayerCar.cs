using UnityEngine;

/// <summary>
/// The player's car. While the race runs it drives its Car forward, steers while a steering area
/// is held, ranks every car by TotalProgress and puts itself back at the last revive point.
/// </summary>
public class PlayerCar : SingletonBehaviour<PlayerCar>
{
    /// <summary>
    /// 0-based place among all cars: 0 is first.
    /// </summary>
    public int Rank { get; private set; }

    private Car m_car;
    private Car[] m_cars;
    private Rigidbody m_rb;

    private Direction m_direction = Direction.Straight;
    private float m_turnSpeed;

    private Vector3 m_revivePosition;
    private Quaternion m_reviveRotation;

    private void Start()
    {
        m_rb = GetComponent<Rigidbody>();
        m_car = GetComponentInChildren<Car>();
        m_car.Initialize();
        m_cars = FindObjectsOfType<Car>();

        m_revivePosition = transform.position;
        m_reviveRotation = transform.rotation;
    }

    public void OnInputDown(Direction dir)
    {
        m_direction = dir;
        m_car.SetDirection(dir);
    }

    /// <summary>
    /// Releasing an area only straightens the wheels if that area is the one steering.
    /// </summary>
    public void OnInputUp(Direction dir)
    {
        if (m_direction != dir)
        {
            return;
        }

        m_direction = Direction.Straight;
        m_car.SetDirection(Direction.Straight);
    }

    private void FixedUpdate()
    {
        if (SingletonBehaviour<GameManager>.Instance.GameState != GameState.Ingame)
        {
            return;
        }

        float dt = Time.deltaTime;

        // Turning speed (degrees per second) grows by TurnAcc while held, up to TurnMaxSpeed.
        float turn = m_direction == Direction.Left ? -1f : m_direction == Direction.Right ? 1f : 0f;
        if (turn == 0f)
        {
            m_turnSpeed = 0f;
        }
        else
        {
            m_turnSpeed = Mathf.Clamp(m_turnSpeed + turn * m_car.TurnAcc * dt, -m_car.TurnMaxSpeed, m_car.TurnMaxSpeed);
        }
        transform.Rotate(0f, m_turnSpeed * dt, 0f);

        // Ground speed grows by Acceleration up to MaxSpeed and always points where the car faces;
        // the vertical part is left to gravity.
        Vector3 velocity = m_rb.velocity;
        float fall = velocity.y;
        velocity.y = 0f;
        float speed = Mathf.Clamp(velocity.magnitude + m_car.Acceleration * dt, 0f, m_car.MaxSpeed);
        velocity = transform.forward * speed;
        velocity.y = fall;
        m_rb.velocity = velocity;

        // Presses the car onto the track.
        m_rb.AddForce(-transform.up * m_car.DownForce, ForceMode.Acceleration);

        m_car.EngineAudio(speed);
        m_car.UpdateWheels(speed);
    }

    /// <summary>
    /// Each car's rank is the number of cars further ahead.
    /// </summary>
    private void Update()
    {
        for (int i = 0; i < m_cars.Length; i++)
        {
            int rank = 0;
            for (int j = 0; j < m_cars.Length; j++)
            {
                if (m_cars[j].TotalProgress > m_cars[i].TotalProgress)
                {
                    rank++;
                }
            }
            m_cars[i].SetRanking(rank);
        }

        Rank = m_car.Ranking;
    }

    public void MultiplyVelocity(float multiplier)
    {
        m_rb.velocity = m_rb.velocity * multiplier;
    }

    public void SaveRevivePoint(Transform point)
    {
        m_revivePosition = point.position;
        m_reviveRotation = point.rotation;
    }

    /// <summary>
    /// Puts the car at the last revive point (the start until one is saved), standing still.
    /// </summary>
    public void Revive()
    {
        transform.position = m_revivePosition;
        transform.rotation = m_reviveRotation;
        m_rb.velocity = Vector3.zero;
        m_rb.angularVelocity = Vector3.zero;
        m_turnSpeed = 0f;
    }
}
