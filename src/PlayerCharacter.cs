/*
 * Drives the player in Walking mode by turning the body around one leg's pivot each frame, so that
 * a press and a release each swap the pivot leg and the character steps forward. Steps taken
 * within m_runTapMaxInterval of each other raise the turn speed up to m_maxRotationSpeed. A longer
 * pause drops it back to the initial speed, and standing still past m_hopDelay starts a looping
 * hop animation. A swipe dashes through ForceMove, whose coroutine writes m_targetPosition, which
 * Update then applies. Landing a step or dash on no ground calls Die, and Revive restores the last
 * point saved by SaveRevivePoint. Update and the input handlers rely on references that Initialize
 * sets up.
 */
using System;
using System.Collections;
using UnityEngine;


public class PlayerCharacter : SingletonBehaviour<PlayerCharacter>
{
    #region Inspector

    public AnimationCurve m_bumpCurve;

    /// <summary>
    /// Degrees per second. Initialize overwrites it with the saved value, raised to the level
    /// minimum, and SetRotationSpeed overwrites it too.
    /// </summary>
    float m_initialRotationSpeed = 230.0f;
    [Header("Rotation values:")]
    public float m_rotationSpeedAddPerQuickTap;
    public float m_maxRotationSpeed;
    public float m_stepTiltSpeed = 1.0f;
    public float m_runTapMaxInterval = 0.5f; // Maximum interval in seconds between taps for a tap to increase speed
    /// <summary>
    /// Compared against m_hopTimer, which every successful step resets.
    /// </summary>
    float m_hopDelay = 1.0f; // How long player needs to stop before hopping

    /// <summary>
    /// Set each walking frame from m_currentMaxRotationSpeed: positive while the right leg is the
    /// pivot, negative for the left.
    /// </summary>
    public float RotationSpeed { get; private set; } //The value in y euler angles, can be negative
    /// <summary>
    /// Current turn-speed cap: quick taps raise it, a pause resets it to m_initialRotationSpeed,
    /// and it is zero for the length of a force move.
    /// </summary>
    float m_currentMaxRotationSpeed;
    /// <summary>
    /// Stored by StopRotationTemporarily so ContinueRotation can restore it.
    /// </summary>
    float m_previousRotationSpeed;
    /// <summary>
    /// Accumulated z tilt that moves by m_stepTiltSpeed each frame toward plus or minus the
    /// character's m_stepTilt, depending on the leg.
    /// </summary>
    float m_targetStepTilt;

    [Header("Special values:")]
    // Used to dash. "Special" in this case means dodging an obstacle
    public float m_specialDistance = 5.0f;
    public float m_specialSpeed = 3.0f;
    public float m_specialCooldown = 4.0f; //in seconds

    public LegPivotPoint CurrentLeg { get; private set; }
    LegPivotPoint m_legLeft;
    LegPivotPoint m_legRight;

    /// <summary>
    /// Seconds since the last step, advanced in WalkHopTimerUpdate and reset by RunTapCheck.
    /// </summary>
    float m_tapTimer;
    float m_hopTimer;

    bool m_isHopping;

    /// <summary>
    /// Starts at infinity so the first dash is available at once; OnSwipe sets it to 0 to start the
    /// cooldown.
    /// </summary>
    public float SpecialCooldownTimer { get; private set; }
    /// <summary>
    /// Recomputed every walking frame by SpecialCooldownUpdate.
    /// </summary>
    bool m_canDoSpecial;

    public bool InSpecial { get; private set; }
    public ParticleSystem[] m_specialParticles;

    #endregion Inspector

    Rigidbody m_rb;
    Character m_character;
    CharacterAnimController m_animController;
    /// <summary>
    /// Pivot of the current leg in world space, taken again whenever the body moves.
    /// </summary>
    Vector3 m_rotationPoint;

    //When the player is being ForceMove() by another script
    bool m_beingForceMoved;

    public CharacterAudioController AudioController { get; private set; }

    public bool IsInHazardZone { get; set; }

    public bool IsCarryingObject { get; private set; }
    public CarriableObject CarryObject { get; private set; }

    // If player dies, he is revived at this point
    Vector3 m_revivePoint;
    /// <summary>
    /// Saved with m_revivePoint only while the player stands on stable ground, outside hazards and
    /// dashes.
    /// </summary>
    Quaternion m_reviveRotation;
    LegPivotPoint m_reviveLeg;

    /// <summary>
    /// Applied to the transform every walking frame. Its y always comes from the ground below,
    /// while x and z come from the transform unless a force move is running.
    /// </summary>
    Vector3 m_targetPosition;

    /// <summary>
    /// Filled in Initialize; entries that RemoveAllColliders destroys later compare equal to null.
    /// </summary>
    Collider[] m_colliders;
    [Space(20.0f)]
    public ParticleSystem m_reviveParticle;

    public AudioClipDataList m_randomAudioOnFootsteps;

    #region Enums

    public enum DeathCause
    {
        NotOnGround, // player fell through
        Burnt,
        Squished,
        Cut,
        Drown,
        Hit
    }

    #endregion Enums

    #region Delegate Methods

    /// <summary>
    /// Subscriptions are paired with the removals in OnDisable, so a disabled player stops
    /// receiving input callbacks.
    /// </summary>
    void OnEnable()
    {
        UserInput.OnDown += OnInputDown;
        UserInput.OnDelayedDown += OnInputDelayedDown;
        UserInput.OnUp += OnInputUp;
        UserInput.OnSwipe += OnSwipe;
    }

    void OnDisable()
    {
        UserInput.OnDown -= OnInputDown;
        UserInput.OnDelayedDown -= OnInputDelayedDown;
        UserInput.OnUp -= OnInputUp;
        UserInput.OnSwipe -= OnSwipe;
    }

    void OnInputDown()
    {
    }

    /// <summary>
    /// A delayed press and a release each count as one step, so a full tap moves the player twice.
    /// </summary>
    void OnInputDelayedDown()
    {
        if (InSpecial)
            return;

        if (GameManager.GameMode == GameMode.Walking)
        {
            SwitchLeg();
            RunTapCheck();
        }
        else if (GameManager.GameMode == GameMode.Racing)
        {

        }
    }

    void OnInputUp()
    {
        if (InSpecial)
            return;

        if (GameManager.GameMode == GameMode.Walking)
        {
            SwitchLeg();
            RunTapCheck();
        }
        else if (GameManager.GameMode == GameMode.Racing)
        {
        }
    }

    /// <summary>
    /// The initial call keeps the current leg and only checks its ground and saves the revive point
    /// before the starting speed is set.
    /// </summary>
    public void OnGameStart()
    {
        if (GameManager.GameMode == GameMode.Walking)
        {
            SwitchLeg(initial: true);
            SetRotationSpeed(m_initialRotationSpeed);
        }
        else if (GameManager.GameMode == GameMode.Racing)
        {

        }
    }

    #endregion Delegate Methods

    #region Monobehavior

    void Update()
    {
        if (GameManager.GameMode == GameMode.Walking)
        {
            UpdateWalking();
        }
        else if (GameManager.GameMode == GameMode.Racing)
        {
            UpdateRacing();
        }
    }

    /// <summary>
    /// The cooldown advances in every game state, even when the early returns below skip walking.
    /// </summary>
    void UpdateWalking()
    {
        SpecialCooldownUpdate();

        // Colliders are switched off in cutscenes and menus so props do not react to the idle
        // player.
        if (SingletonBehaviour<GameManager>.Instance.GameState == GameState.InCutscene ||
           SingletonBehaviour<GameManager>.Instance.GameState == GameState.Menu)
        {
            m_animController.PlayIdle();
            SetCollidersEnabled(false);
            return;
        }

        // Colliders keep their last state here, so a dead player can still collide while waiting
        // for revive.
        if (SingletonBehaviour<GameManager>.Instance.GameState == GameState.LevelEnd ||
            SingletonBehaviour<GameManager>.Instance.GameState == GameState.WaitingForRevive)
        {
            m_animController.PlayIdle();
            return;
        }

        SetCollidersEnabled(true);

        // Height is resolved before the position is applied, so the body follows the ground under
        // the current leg.
        UpdateHeightPosition();

        // Force move outside this script
        if (!m_beingForceMoved)
        {
            // Normally only y is imposed, because RotateAround already moved x and z; during a
            // force move the coroutine's x and z win instead.
            m_targetPosition.x = transform.position.x;
            m_targetPosition.z = transform.position.z;
        }

        transform.position = m_targetPosition;
        
        TweenTilt();

        // If player is in special sequence, stops rotation
        if (InSpecial)
            return;

        // Rotate around the current leg, direction depends on which leg it is
        if (CurrentLeg == m_legRight)
        {
            // Positive angles about Vector3.up turn clockwise seen from above. At 230 degrees per
            // second and 60 frames per second, the body turns about 3.8 degrees per frame.
            RotationSpeed = m_currentMaxRotationSpeed;
            m_animController.PlayWalkLeft();
        }
        else
        {
            RotationSpeed = -m_currentMaxRotationSpeed;
            m_animController.PlayWalkRight();
        }

        RotationSpeed = Mathf.Clamp(RotationSpeed, -m_currentMaxRotationSpeed, m_currentMaxRotationSpeed);

        // Taken every frame, because the pivot moves with the body and with any moving ground it
        // is parented to.
        m_rotationPoint = CurrentLeg.GetPivotPoint();
        transform.RotateAround(m_rotationPoint, Vector3.up, RotationSpeed * Time.deltaTime);
        
        // Runs only while walking freely, so dashes and non-ingame states do not advance the tap
        // or hop timers.
        WalkHopTimerUpdate();
    }

    void UpdateRacing()
    {
    }

    #endregion

    #region Prepare Data

    /// <summary>
    /// Creates the chosen character under this object, finds its legs, animator, audio, rigidbody
    /// and colliders, and loads the saved turn speed.
    /// </summary>
    public void Initialize()
    {
        m_targetPosition = transform.position;

        if (SaveData.IsDashPurchased())
        {
            // With the dash purchased, the cooldown shrinks from the inspector value to 0.55
            // seconds.
            m_specialCooldown = 0.55f;
        }

        // Removes any character already under the player before the new one is spawned.
        m_character = GetComponentInChildren<Character>();
        if (m_character)
            Destroy(m_character.gameObject);

        // Equip the current character on save data
        Character newChar = CharacterLibrary.CurrentCharacter;
        if (newChar == null)
        {
            // Falls back to the first library entry when no character is stored in save data.
            newChar = SingletonBehaviour<CharacterLibrary>.Instance.Characters[0].Character;
        }

        GameObject charObj = Instantiate(newChar.gameObject, m_targetPosition, transform.rotation);
        // Parenting comes before AssignLegs, which searches the children for the new character's
        // legs.
        charObj.transform.parent = transform;

        AssignLegs();

        m_animController = charObj.GetComponent<CharacterAnimController>();
        m_animController.PlayIdle();

        AudioController = GetComponent<CharacterAudioController>();

        m_rb = GetComponent<Rigidbody>();
        // Movement is done through the transform; Die turns kinematics off so falls and knockbacks
        // are physical.
        m_rb.isKinematic = true;

        m_character = charObj.GetComponent<Character>();
        m_character.InitializeIngame();

        m_colliders = GetComponentsInChildren<Collider>();
        ChangeAllCollidersTags();

        if (GameManager.GameMode == GameMode.Racing)
        {
            // Racing mode removes the rigidbody and colliders, so physics-based death in that mode
            // has no rigidbody to use.
            Destroy(m_rb);
            RemoveAllColliders();
        }

        // init as infinite, set to 0 when player dashes
        SpecialCooldownTimer = float.PositiveInfinity;

        // Initial setup of different values throughout the game:

        // Find last saved player rotation speed
        float resumeRotValue = SaveData.GetLastSavedRotationValue();
        // Saved values at or below the level minimum are raised to it. For example, a saved 0 with
        // a minimum of 120 becomes 120 and is written back.
        if (resumeRotValue <= SingletonBehaviour<LevelData>.Instance.RotationSpeedMinimum)
            resumeRotValue = SingletonBehaviour<LevelData>.Instance.RotationSpeedMinimum;

        // Save rotation speed back in
        SaveData.SaveLastSavedRotationValue(resumeRotValue);
        m_initialRotationSpeed = resumeRotValue;

        m_currentMaxRotationSpeed = m_initialRotationSpeed;

        // This is a non-forced save, so it stores nothing unless the starting leg is on stable
        // ground.
        SaveRevivePoint();
    }

    void ChangeAllCollidersTags()
    {
        for (int i = 0; i < m_colliders.Length; i++)
        {
            m_colliders[i].tag = "Player"; // set all colliders with "Player" tag to be able to interact with props
        }
    }

    void SetCollidersEnabled(bool enabled)
    {
        for (int i = 0; i < m_colliders.Length; i++)
        {
            // The null check skips colliders already destroyed by RemoveAllColliders.
            if (m_colliders[i] != null)
                m_colliders[i].enabled = enabled;
        }
    }

    /// <summary>
    /// If two legs share a side, the last one found wins. The player always starts and first
    /// revives on the right leg.
    /// </summary>
    void AssignLegs()
    {
        LegPivotPoint[] legs = GetComponentsInChildren<LegPivotPoint>();
        for (int i = 0; i < legs.Length; i++)
        {
            if (legs[i].LegSide == LegPivotPoint.Side.Left)
            {
                m_legLeft = legs[i];
            }
            else if (legs[i].LegSide == LegPivotPoint.Side.Right)
            {
                m_legRight = legs[i];
            }
        }

        CurrentLeg = m_legRight;
        m_reviveLeg = CurrentLeg;
    }

    #endregion Prepare Data

    /// <summary>
    /// The leg is swapped first and its ground checked afterwards, so stepping onto nothing kills
    /// the player on the new leg.
    /// </summary>
    void SwitchLeg(bool initial = false)
    {
        if (SingletonBehaviour<GameManager>.Instance.GameState != GameState.Ingame)
            return;

        if (!initial)
        {
            if (CurrentLeg == m_legLeft)
                CurrentLeg = m_legRight;
            else
                CurrentLeg = m_legLeft;

            CurrentLeg.PlayStepParticle();

            AudioController.PlayStep();
        }

        if (CurrentLeg.IntersectsGroundType() == LegPivotPoint.GroundType.None)
        {
            Die(DeathCause.NotOnGround);
            // Returning here skips the revive save, so the point over empty ground is never
            // stored.
            return;
        }
        else
        {
            m_animController.PlayHop();
            PlayFootstepAudio();
        }

        UpdateParentingGround();
        SaveRevivePoint();

        // A real step restarts the idle countdown and ends any running hop loop.
        m_hopTimer = 0.0f;
        if (m_hopRoutine != null)
            StopCoroutine(m_hopRoutine);
        m_hopRoutine = null;
    }

	public void UpdateParentingGround()
    {
        // Detaches first, then parents to moving ground so the player rides along with it; on
        // stable ground the player stays unparented.
        transform.parent = null;
        if (CurrentLeg.IntersectsGroundType() == LegPivotPoint.GroundType.Moving)
        {
            transform.parent = CurrentLeg.GetIntersectingMovingGroundObject();
        }
    }

    void TweenTilt()
    {
        if (CurrentLeg == m_legLeft)
        {
            // For example, with a speed of 1 and a character tilt of 5, the tilt reaches 5 after
            // five frames on the left leg and then swings toward -5 after a switch.
            m_targetStepTilt += m_stepTiltSpeed;
        }
        else
        {
            m_targetStepTilt -= m_stepTiltSpeed;
        }
        m_targetStepTilt = Mathf.Clamp(m_targetStepTilt, -m_character.m_stepTilt, m_character.m_stepTilt);

        Vector3 e = transform.localEulerAngles;
        e.z = Mathf.Clamp(m_targetStepTilt, -m_character.m_stepTilt, m_character.m_stepTilt);
        transform.localEulerAngles = e;
    }

    public void ResetTilt()
    {
        Vector3 e = transform.localEulerAngles;
        e.z = 0.0f;
        transform.localEulerAngles = e;
    }

    /// <summary>
    /// Pairs with ContinueRotation; a second call before continuing stores 0 and loses the earlier
    /// speed.
    /// </summary>
    public void StopRotationTemporarily()
    {
        m_previousRotationSpeed = RotationSpeed;
        SetRotationSpeed(0.0f);
    }

    public void ContinueRotation()
    {
        SetRotationSpeed(m_previousRotationSpeed);
    }

    public void SetRotationSpeed(float speed)   //mainly for animation curves
    {
        // The sign is kept only in RotationSpeed; the caps store the absolute value, because the
        // leg decides the direction.
        RotationSpeed = speed;
        // The walk loop turns at m_currentMaxRotationSpeed and falls back to m_initialRotationSpeed
        // after a pause, so both take the new speed.
        m_initialRotationSpeed = m_currentMaxRotationSpeed = Mathf.Abs(speed);
    }

    #region Special

    void OnSwipe(Vector3 input)
    {
        if (GameManager.GameMode == GameMode.Walking)
        {
            if (!m_canDoSpecial || SingletonBehaviour<GameManager>.Instance.GameState != GameState.Ingame)
                return;

            // The swipe is negated, and Atan2(x, y) gives its angle from screen-up, which is added
            // to the camera's yaw. For example, input (1, 0) becomes (-1, 0), giving -90 degrees,
            // so the player faces left of the camera's view.
            input = -input;
            Vector3 forward = new Vector3(input.x, input.y, 0.0f);
            float dirAngle = Mathf.Atan2(forward.x, forward.y) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.Euler(0, CameraManager.Instance.Camera.transform.rotation.eulerAngles.y + dirAngle, 0);

            // The dash covers m_specialDistance along the new facing, and CheckParametersAfterDash
            // judges the landing spot.
            ForceMove(transform.forward, m_specialDistance, m_specialSpeed, CheckParametersAfterDash);
            SpecialCooldownTimer = 0.0f;
            InSpecial = true;

            for (int i = 0; i < m_specialParticles.Length; i++)
                m_specialParticles[i].Play();

            SingletonBehaviour<AudioManager>.Instance.PlaySFX(AudioController.AudioSet.Dash.GetRandomClipSet());
			
			SingletonBehaviour<IngameUIManager>.Instance.SetDashTutorial(false);
        }
        else if (GameManager.GameMode == GameMode.Racing)
        {

        }
    }

    /// <summary>
    /// Applies the same ground rule as a step once the dash ends: nothing underfoot kills, anything
    /// else may become the revive point.
    /// </summary>
    void CheckParametersAfterDash()
    {
        UpdateParentingGround();
        if (CurrentLeg.IntersectsGroundType() == LegPivotPoint.GroundType.None)
        {
            Die(DeathCause.NotOnGround);
        }
        else
        {
            SaveRevivePoint();
        }
    }

    void SpecialCooldownUpdate()
    {
        SpecialCooldownTimer += Time.deltaTime;
        // For example, with a 4 second cooldown, a dash becomes available again 4 seconds after
        // the last one, or 0.55 seconds after it if the dash was purchased.
        m_canDoSpecial = SpecialCooldownTimer >= m_specialCooldown;
    }

    #endregion Special

    /// <summary>
    /// Checks for tap speed when switching leg to change max rotation speed
    /// </summary>
    void RunTapCheck()
    {
        // A step 0.3 seconds after the previous one, with an interval of 0.5, adds
        // m_rotationSpeedAddPerQuickTap. The timer resets either way, so the first step after a
        // pause adds nothing.
        if (m_tapTimer <= m_runTapMaxInterval)
        {
            m_currentMaxRotationSpeed += m_rotationSpeedAddPerQuickTap;
            m_currentMaxRotationSpeed = Mathf.Clamp(m_currentMaxRotationSpeed, -m_maxRotationSpeed, m_maxRotationSpeed);
        }
        m_tapTimer = 0.0f;
    }

    void WalkHopTimerUpdate()
    {
        // Once the interval passes without a step, the speed snaps back to the initial value every
        // frame until tapping resumes.
        if (m_tapTimer > m_runTapMaxInterval)
            m_currentMaxRotationSpeed = m_initialRotationSpeed;

        // Once the delay passes the hop starts once and then chains itself, until a step stops it.
        if (m_hopTimer >= m_hopDelay && m_hopRoutine == null)
        {
            StartHop();
        }

        // Timers advance after the checks, so this frame's time counts from the next frame on.
        m_tapTimer += Time.deltaTime;
        m_hopTimer += Time.deltaTime;
    }

    Coroutine m_hopRoutine;
    void StartHop()
    {
        if (m_hopRoutine != null)
            StopCoroutine(m_hopRoutine);
        m_hopRoutine = StartCoroutine(HopSequence());
    }

    /// <summary>
    /// Waits for the hop animation to finish, then restarts through StartHop so m_hopRoutine always
    /// refers to the newest loop, which SwitchLeg and Die stop.
    /// </summary>
    IEnumerator HopSequence()
    {
        m_animController.PlayHop(false);
        while (m_animController.IsHopping())
            yield return null;

        StartHop();
    }

    // Saves player's position if not dead or in the middle of special moves/wrong leg
    public void SaveRevivePoint(bool forced = false)
    {
        // A forced save stores the current position even in a hazard, a dash or over unstable
        // ground.
        if (!forced)
        {
            if (IsInHazardZone || InSpecial || m_beingForceMoved || CurrentLeg.IntersectsGroundType() != LegPivotPoint.GroundType.Stable)
                return;
        }

        m_revivePoint = transform.position;
        m_reviveRotation = transform.rotation;
        m_reviveLeg = CurrentLeg;
    }

    public void Revive()
    {
        // Undoes the physics state Die may have set, so the transform-driven walk resumes cleanly.
        m_rb.interpolation = RigidbodyInterpolation.None;
        m_rb.isKinematic = true;

        CurrentLeg = m_reviveLeg;
        
        m_targetPosition = m_revivePoint;
        transform.position = m_targetPosition;

        transform.rotation = m_reviveRotation;
        // Zeroing x and z removes any tumble from a death while keeping the saved heading.
        Vector3 e = transform.eulerAngles;
        e.x = 0.0f;
        e.z = 0.0f;
        transform.eulerAngles = e;

        m_rotationPoint = CurrentLeg.GetPivotPoint();

        m_animController.Revive();
        m_animController.PlayIdle();

        m_reviveParticle.Play();

        // Cancels dash
        SpecialCooldownTimer += 100.0f;

        UpdateParentingGround();
        // The player waits idle at the revive point until the game moves back to Ingame.
        SingletonBehaviour<GameManager>.Instance.SetGameState(GameState.WaitingForStart);
    }

    #region Interaction Related

    public void RemoveAllColliders()
    {
        for (int i = 0; i < m_colliders.Length; i++)
        {
            // Destroy takes effect at the end of the frame, and the array keeps the emptied
            // entries.
            Destroy(m_colliders[i]);
        }
    }

    public void StartCarry(CarriableObject obj)
    {
        // Carrying starts only during play; EndCarry ignores calls when nothing is carried.
        if (SingletonBehaviour<GameManager>.Instance.GameState != GameState.Ingame)
            return;

        CarryObject = obj;
        IsCarryingObject = true;
    }

    public void EndCarry()
    {
        if (!CarryObject)
            return;

        CarryObject.EndCarry();
        CarryObject = null;
        IsCarryingObject = false;
    }

    #endregion Interaction Related

    void UpdateHeightPosition()
    {
        // Asks the current leg for the ground hit below the target position and keeps only its
        // height.
        m_targetPosition.y = CurrentLeg.HitpointToGround(m_targetPosition).y;
    }

    #region Death

    public void Die(DeathCause cause)
    {
        if (GameManager.GameMode == GameMode.Walking)
        {
            // Detaching and stopping the force move happen before the state check, so they apply
            // even to repeated deaths.
            transform.parent = null;
        }
        StopForceMove();

        // This check stops a second death from reporting the level failure again.
        if (SingletonBehaviour<GameManager>.Instance.GameState == GameState.LevelEnd ||
            SingletonBehaviour<GameManager>.Instance.GameState == GameState.WaitingForRevive)
            return;

        if (m_hopRoutine != null)
            StopCoroutine(m_hopRoutine);
        m_hopRoutine = null;

        SingletonBehaviour<GameManager>.Instance.OnLevelFailed(cause);

        m_rb.interpolation = RigidbodyInterpolation.Interpolate;

        if (cause == DeathCause.NotOnGround)
        {
            m_rb.isKinematic = false;
            // A downward impulse at the leg's position tips the body over where the ground is
            // missing.
            m_rb.AddForceAtPosition(Vector3.down * 7.0f, CurrentLeg.transform.position, ForceMode.Impulse);
            SingletonBehaviour<CameraManager>.Instance.Shake(new CameraShakeValues(power: 0.2f, time: 1.0f));
            ReportAchievement.DoReport(AchievementID.ID.ImFine);
        }
        else if (cause == DeathCause.Burnt)
        {
            Vector3 e = transform.eulerAngles;
            e.z = 0.0f;
            transform.eulerAngles = e;

            // Sets the target 0.2 above the current position with the tilt cleared.
            Vector3 pos = transform.position;
            pos.y += 0.2f;
            m_targetPosition = pos;
            ReportAchievement.DoReport(AchievementID.ID.Toasty);
        }
        else if (cause == DeathCause.Hit)
        {
            m_rb.isKinematic = false;

            float throw_force = 10f;
            // Each axis gets a random spin between -10 and 10, and an upward impulse of 7 throws
            // the body.
            float rand_x = UnityEngine.Random.Range(-throw_force, throw_force);
            float rand_y = UnityEngine.Random.Range(-throw_force, throw_force);
            float rand_z = UnityEngine.Random.Range(-throw_force, throw_force);
            m_rb.angularVelocity = new Vector3(rand_x, rand_y, rand_z);

            m_rb.AddForceAtPosition(Vector3.up * 7.0f, transform.position, ForceMode.Impulse);
            ReportAchievement.DoReport(AchievementID.ID.Ouch);
        }
        else if (cause == DeathCause.Squished)
        {
            ReportAchievement.DoReport(AchievementID.ID.Splat);
        }

        AudioController.PlayDead(cause);
        m_animController.PlayDie(cause);
    }

    #endregion Death

    void PlayFootstepAudio()
    {
        // Integer Range excludes 100, so values 91 to 99 pass, roughly a 9 percent chance per
        // step.
        int i = UnityEngine.Random.Range(0, 100);
        if (i > 90)
            SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_randomAudioOnFootsteps.GetRandomClipSet());
    }

    public string GetCharacterName()
    {
        return m_character.m_name;
    }

    Coroutine m_forceMoveRoutine;
    /// <summary>
    /// Any running move is stopped first. The target is the current position plus dir times amount
    /// at the current height, so forward with an amount of 5 lands 5 units ahead.
    /// </summary>
    public void ForceMove(Vector3 dir, float amount, float speed = 6.0f, Action actionAfter = null)
    {
        StopForceMove();
        m_beingForceMoved = true;

        Vector3 newPos = dir * amount;
        newPos += transform.position;
        newPos.y = transform.position.y;

        m_forceMoveRoutine = StartCoroutine(ForceMoveRoutine(newPos, speed, actionAfter));
    }

    public void StopForceMove()
    {
        if (m_forceMoveRoutine != null)
            StopCoroutine(m_forceMoveRoutine);
        InSpecial = false;
        m_beingForceMoved = false;
    }

    /// <summary>
    /// Only stops force move if it's called when player is dashing, dodging an obstacle
    /// </summary>
    public void StopForceMoveIfInSpecial()
    {
        if (InSpecial)
            StopForceMove();
    }

    /// <summary>
    /// The height is kept. Outside a force move, Update overwrites x and z from the transform on
    /// the next frame.
    /// </summary>
    public void SetPositionExternally(Vector3 pos)
    {
        pos.y = transform.position.y;
        m_targetPosition = pos;
    }

    /// <summary>
    /// Progress runs from 0 to 1 at speed per second, so a move lasts about 1/speed seconds, about
    /// 0.33 seconds at speed 3. m_bumpCurve maps progress to the blend between start and target.
    /// </summary>
    IEnumerator ForceMoveRoutine(Vector3 newPos, float speed, Action actionAfter = null)
    {
        // Zeroing the cap stops turning for the whole move; it is restored to the initial speed,
        // not to the speed before the move.
        m_currentMaxRotationSpeed = 0.0f;

        float time = 0.00f;
        Vector3 startPos = transform.position;

        while (time <= 1.00f)
        {
            newPos.y = transform.position.y;
            m_targetPosition = Vector3.Lerp(startPos, newPos, m_bumpCurve.Evaluate(time));
            m_rotationPoint = CurrentLeg.GetPivotPoint();

            time += Time.deltaTime * speed;
            yield return null;
        }

        m_currentMaxRotationSpeed = m_initialRotationSpeed;
        m_forceMoveRoutine = null;
        InSpecial = false;
        m_beingForceMoved = false;
        // The callback runs after the flags are cleared, so saving a revive point inside it is not
        // blocked by InSpecial or the force-move flag.
        actionAfter?.Invoke();
    }
}
