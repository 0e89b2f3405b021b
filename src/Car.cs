using UnityEngine;
using Dreamteck.Splines;

/// <summary>
/// Main object of the game
/// </summary>
public class Car : MonoBehaviour {
    #region Inspector Variables
    public float Acceleration, MaxSpeed;
    public float TurnAcc, TurnMaxSpeed;

    public float DownForce;
    public float WheelAngle;

    public SplineProjector m_spline;
    public Transform DownForceNode;
    public Transform Nozzle;
    public CarWheel[] Wheels;

    public AudioClipData m_engineAudio;
    public Vector2 m_pitchMinMax;
    private AudioSource m_engineSource;
    #endregion
    #region Properties
    public float CurrentSpeed { get; private set; }
    public int Lap { get; private set; }
    public float LapProgress { get; private set; }
    /// <summary>
    /// Laps plus fraction of the current lap give one number to rank on; lap 2 at 40% gives 2.4.
    /// </summary>
    public float TotalProgress { get { return LapProgress + Lap; } }
    public bool MidpointAchieved { get; private set; }
    public int Ranking { get; private set; }
    #endregion
    #region Private Variables
    private float m_groundedTimer;      //which is placed here because car is a class that updates forever, until the game ends
    #endregion
    public void Initialize() {
        Wheels = GetComponentsInChildren<CarWheel>();
        // Begins at -1 with the midpoint already set, so the first finish-line crossing at the
        // start counts as lap 0.
        Lap = -1;
        SetMidpoint(true);

        //Engine sound
        m_engineSource = SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_engineAudio, transform, true);
    }
    /// <summary>
    /// Update the temporary time series and track the car's progress in a lap, used by race position system
    /// </summary>
    private void Update() {
        m_groundedTimer += Time.deltaTime;
        if (m_spline != null)
            LapProgress = (float)m_spline.projectResult.percent;
    }
    /// <summary>
    /// Engine audio for the engine sound source only
    /// </summary>
    /// <param name="speed">Car movement speed</param>
    public void EngineAudio(float speed) {
        // Scaled so a speed of 25 gives pitch 1, then clamped to the inspector range.
        float pitchSpeed = speed * 0.04f;
        pitchSpeed = Mathf.Clamp(pitchSpeed, m_pitchMinMax.x, m_pitchMinMax.y);
        m_engineSource.pitch = pitchSpeed;
    }
    /// <summary>
    /// Rotate all wheels by using spline speed
    /// </summary>
    /// <param name="velocity">Movement speed</param>
    public void UpdateWheels(float velocity) {
        for (int i = 0; i < Wheels.Length; i++) {
            Wheels[i].RotateThroughSpeed(velocity);
        }
    }
    public void SetDirection(Direction dir) {
        switch (dir) {
            case Direction.Left:
                // 180 is the straight-ahead angle; steering is an offset of WheelAngle either
                // side.
                SetWheelsTurnAngle(180f - WheelAngle);
                break;
            case Direction.Right:
                SetWheelsTurnAngle(180f + WheelAngle);
                break;
            case Direction.Straight:
                SetWheelsTurnAngle(180f);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Iterates across all wheels to set a target rotation angle
    /// </summary>
    /// <param name="angle"></param>
    private void SetWheelsTurnAngle(float angle) {
        for (int i = 0; i < Wheels.Length; i++) {
            Wheels[i].SetTargetRotation(angle);
        }
    }
    /// <summary>
    /// Add an int value to lap
    /// </summary>
    public void AddLap() {
        Lap++;
    }
    /// <summary>
    /// Set the car's midpoint achievement boolean
    /// </summary>
    /// <param name="achieved"></param>
    public void SetMidpoint(bool achieved) {
        MidpointAchieved = achieved;
    }
    /// <summary>
    /// Sets the ranking int received from the IngameGameManager
    /// </summary>
    /// <param name="rank"></param>
    public void SetRanking(int rank) {
        Ranking = rank;
    }
    public bool IsGrounded() {
        // Reports grounded for 0.7 seconds after the last full check; after that every wheel has
        // to be grounded, and that restarts the window.
        if (m_groundedTimer < 0.7f) {
            return true;
        }
        for (int i = 0; i < Wheels.Length; i++) {
            if (!Wheels[i].IsGrounded) {
                return false;
            }
        }
        m_groundedTimer = 0f;
        return true;
    }
}
