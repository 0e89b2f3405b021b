using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Manages various camera types, LookAtPlayer, RotationInterpolator and CameraFollower functionalities.
/// </summary>
public class CameraManager : SingletonBehaviour<CameraManager> {
    #region Variables
    public Camera Camera { get; private set; }
    public IngameCamera IngameCamera { get; private set; }

    public Transform LocalStaticTarget { get; private set; }       // Realtime reference

	private Transform CameraMoveParent;     // Movement responsible parent of the IngameCamera

	private LookAtPlayer LookAtPlayer;      // Script serving the camera as a LookAt() functionality channel
    public InterpolateRotations RotationInterpolator { get; private set; }    // Script serving the smooth rotation functionalities
    private FollowTarget CameraFollower;    // Script serving the camera a target to smoothly follow
    public TargetRotator TargetRotator { get; private set; }     // Script serving the follower with a different Euler angle support

    public CameraSetup.CameraType CurrentCameraType { get; private set; }
    public float Speed { get; private set; } // Cached speed from setup

    private PositionRotationPair m_targetData;      // Target to follow in each frame
    private PositionRotationPair m_targetSmoothData;        // Smoothed data from the interpolation towards the target
    private PositionRotationPair m_localStaticTargetData;   // Cached data from the local static target, used when the ingame camera should remain attached to the player

    private PositionRotationPair m_previousTargetData;      // Cached from the previous target, used for start intros

    private bool m_cutsceneLetterbox;       // Is the cutscene currently letterboxing
    private bool m_cutsceneSkippable;       // Can the cutscene be skipped
    private bool m_cutsceneSkipped;         // Has the user skipped the cutscene
    private float m_cutsceneSkipTimer;      // sec timer for user skip delay

    public bool LevelIntroduction { get; private set; }     // Defines if the level is playing a timeline cutscene as start intro
    private float m_introTimer;     // Timer used for smooth value lerping on intros

    private Quaternion m_defaultRot;        // Rotation of the default camera (from which dummy is instantiated at start)
    private float m_defaultPosY;            // Height of the default camera
    private float m_defaultRotX;            // Local rotation on x axis of the default camera
    private float m_defaultDistance;        // Distance of the default camera to the player
    private float m_defaultSpeed = 30f;     // Default speed setting, if not defined in the camera setup

    private Vector3 m_moveVelocity;        // Velocity for Vector3.SmoothDamp()

    private float m_shakeTimer;     // Elapsed time since the last camera shake

    #endregion
    private void Start() {
        IngameCamera = FindObjectOfType<IngameCamera>();
        Camera = IngameCamera.Camera;
        m_targetSmoothData = new PositionRotationPair();
        m_localStaticTargetData = new PositionRotationPair();
        m_previousTargetData = new PositionRotationPair();

        InstantiateCameraObjects();

        StartLevelIntroduction();

        SetCameraSpeed(m_defaultSpeed);
    }
    /// <summary>
    /// Instantiate camera objects required for basic functions.
    /// Item                                                In Hierarchy
    /// - CameraFollower                                    <-- FollowTarget (for camera to follow smoothly)
    ///    - LocalStaticTarget                              <-- (to preserve local rotation on Y axis)
    ///    - CameraMoveParent                               <-- LookAtPlayer functionality (for intro and special special cameras)
    ///       - IngameCamera                                <-- Just the camera, with enabled component
    /// </summary>
    private void InstantiateCameraObjects() {
        // Create a new object for as camera follower, with re-parented object as player
        GameObject cameraFollower = Instantiate(new GameObject(), SingletonBehaviour<PlayerCharacter>.Instance.transform.position, Quaternion.identity);
        cameraFollower.name = "CameraFollower";
        CameraFollower = cameraFollower.AddComponent<FollowTarget>();
        CameraFollower.Initialize(3.25f, SingletonBehaviour<PlayerCharacter>.Instance.transform, false, true);

        // Clear CameraFollower X and Z rotation and take the Y rotation of the IngameCamera
        Vector3 cameraFollowerLocalRot = Vector3.zero;
        cameraFollowerLocalRot.y = IngameCamera.transform.eulerAngles.y;
        CameraFollower.transform.eulerAngles = cameraFollowerLocalRot;

        // Attach a component to the camera follower, responsible for smooth rotation
        RotationInterpolator = cameraFollower.AddComponent<InterpolateRotations>();

        // Cache the RotationInterpolator's target rotation as the default rotation
        m_defaultRot = RotationInterpolator.TargetRotation;


        // Create a new local target, with re-parented IngameCamera's stock identity
        GameObject localStaticTarget = Instantiate(new GameObject(), IngameCamera.transform.position, IngameCamera.transform.rotation);
        localStaticTarget.name = "LocalStaticTarget";
        LocalStaticTarget = localStaticTarget.transform;
        LocalStaticTarget.parent = CameraFollower.transform;

        // Create a new object as "bumper" for IngameCamera
        GameObject cameraMoveParent = Instantiate(new GameObject(), IngameCamera.transform.position, IngameCamera.transform.rotation);
        cameraMoveParent.name = "CameraMoveParent";
        CameraMoveParent = cameraMoveParent.transform;
        CameraMoveParent.parent = CameraFollower.transform;
        IngameCamera.transform.parent = cameraMoveParent.transform;

        // Attach a component to the CameraMoveParent, responsible for simple LookAt() functionalities
        LookAtPlayer = CameraMoveParent.gameObject.AddComponent<LookAtPlayer>();
        LookAtPlayer.SetActive(false);
        LookAtPlayer.m_speed = 0.2f;

        TargetRotator = cameraFollower.AddComponent<TargetRotator>();


        // Clear the localpos and rot of IngameCamera
        IngameCamera.transform.localPosition = Vector3.zero;
        IngameCamera.transform.localRotation = Quaternion.identity;

        // Set default camera data to position dummy stock camera at start with locked parameters
        m_defaultPosY = IngameCamera.transform.position.y;
        m_defaultRotX = IngameCamera.transform.eulerAngles.x;
        Vector3 positionWithoutHeight = IngameCamera.transform.position;
        positionWithoutHeight.y = SingletonBehaviour<PlayerCharacter>.Instance.transform.position.y;
        m_defaultDistance = Vector3.Distance(positionWithoutHeight, SingletonBehaviour<PlayerCharacter>.Instance.transform.position);
    }
    /// <summary>
    /// Called at start to initialize level start cutscene for each checkpoint
    /// </summary>
    private void StartLevelIntroduction() {
        PositionRotationPair cameraStartSequenceFirstFrameData = SingletonBehaviour<LevelData>.Instance.StartCameraEventSequence.GetCameraWorldDataByIndex(0);
        SetMoveParentWorldPositionRotation(cameraStartSequenceFirstFrameData);
        SetTargetData(cameraStartSequenceFirstFrameData);
        SetPreviousTargetData(cameraStartSequenceFirstFrameData);
        SingletonBehaviour<LevelData>.Instance.StartCameraEventSequence.Activate();
        LevelIntroduction = true;
    }
    /// <summary>
    /// Update has level introduction, cutscene, level end, default or other behaviours
    /// </summary>
    private void Update() {
        // Counts up every frame so Shake can refuse a new shake until more than 2 seconds have
        // passed since the last one.
        m_shakeTimer += Time.deltaTime;
        GameState gameState = SingletonBehaviour<GameManager>.Instance.GameState;
        if (gameState == GameState.InCutscene) {
            // The 0.5 second delay stops the click that triggered or preceded the cutscene from
            // skipping it at once; the timer is reset in StartCutscene.
            if (Input.GetMouseButtonDown(0) && m_cutsceneSkippable && m_cutsceneSkipTimer >= 0.5f) {
                SkipCutscene();
            }
        } else if (gameState == GameState.LevelEnd || gameState == GameState.WaitingForRevive) {
            // Camera remains in cutscene mode
        } else {
            
            // Camera slighthly follows player rotation (so that the player seems "attached" + to have a nice quirky feel to it)
            if (CurrentCameraType == CameraSetup.CameraType.Default || CurrentCameraType == CameraSetup.CameraType.SmoothRotation || CurrentCameraType == CameraSetup.CameraType.ThirdPerson) {
                m_localStaticTargetData.Position = LocalStaticTarget.position;
                m_localStaticTargetData.Rotation = LocalStaticTarget.rotation;
                SetTargetData(m_localStaticTargetData);
            }
        }

        UpdateCamera();

        m_cutsceneSkipTimer += Time.deltaTime;
    }
    /// <summary>
    /// Update the camera main body GO, either in level introduction or in default mode
    /// </summary>
    private void UpdateCamera() {
        if (!LevelIntroduction) {

            // The smooth time grows with Speed, so a larger Speed gives a slower, softer follow;
            // it uses unscaled time so a fast-forwarded skip does not change the smoothing.
            Vector3 position = Vector3.SmoothDamp(IngameCamera.transform.position, m_targetData.Position, ref m_moveVelocity, Time.unscaledDeltaTime * Speed);

            // Rotation uses scaled time, so at a skip time scale of 5 it catches up five times
            // faster than position.
            Quaternion rotation = Quaternion.Lerp(IngameCamera.transform.rotation, m_targetData.Rotation, Time.deltaTime * 3f);

            m_targetSmoothData.Position = position;
            m_targetSmoothData.Rotation = rotation;

            SetMoveParentWorldPositionRotation(m_targetSmoothData);

        } else if (LevelIntroduction) {

            // Get lerp t
            float t = Mathf.SmoothStep(0f, 1f, m_introTimer);

            m_targetSmoothData.Position = Vector3.Lerp(m_previousTargetData.Position, m_targetData.Position, t);
            m_targetSmoothData.Rotation = Quaternion.Lerp(m_previousTargetData.Rotation, m_targetData.Rotation, t);

            SetMoveParentWorldPositionRotation(m_targetSmoothData);

            // StartCameraSpeed sets segments per second; at 0.5 each previous-to-target blend
            // takes 2 seconds.
            m_introTimer += Time.deltaTime * SingletonBehaviour<LevelData>.Instance.StartCameraSpeed;
        }

        // Introduction mode is driven only by the start sequence's completion flag, so it ends on
        // the first frame HasCompleted is true.
        LevelIntroduction = !SingletonBehaviour<LevelData>.Instance.StartCameraEventSequence.HasCompleted;
    }
    /// <summary>
    /// Sets the camera's target world position and rotation
    /// </summary>
    /// <param name="data">PositionRotationPair</param>
    public void SetTargetData(PositionRotationPair data) {
        // Resetting the timer makes each new target start a fresh blend from the old target, which
        // the intro interpolation depends on.
        m_introTimer = 0f;
        // On the very first call m_targetData is still null, so StartLevelIntroduction sets the
        // previous data again afterwards.
        SetPreviousTargetData(m_targetData);
        m_targetData = data;
    }
    private void SetPreviousTargetData(PositionRotationPair data) {
        m_previousTargetData = data;
    }
    /// <summary>
    /// Sets the camera move parent transform data directly
    /// </summary>
    /// <param name="data">PositionRotationPair</param>
    private void SetMoveParentWorldPositionRotation(PositionRotationPair data) {
        CameraMoveParent.position = data.Position;
        CameraMoveParent.rotation = data.Rotation;
    }
    /// <summary>
    /// Sets the camera follower transform data directly
    /// </summary>
    /// <param name="data">PositionRotationPair</param>
    private void SetFollowerWorldPositionRotation(PositionRotationPair data) {
        CameraFollower.transform.position = data.Position;
        CameraFollower.transform.rotation = data.Rotation;
    }
    /// <summary>
    /// Sets the local target data
    /// </summary>
    /// <param name="data">PositionRotationPair</param>
    private void SetLocalTargetPositionRotation(PositionRotationPair data) {
        LocalStaticTarget.position = data.Position;
        LocalStaticTarget.rotation = data.Rotation;
    }
    /// <summary>
    /// This method is used when a cutscene event activation calls the game manager's event handler to do first pause cutscene steps
    /// Disables camera components, starts the UI cutscene (letterboxing) and sets the game state
    /// </summary>
    /// <param name="skippable">Can the player skip playing the cutscene</param>
    public void StartCutscene(bool skippable, bool letterbox) {
        // Skip
        m_cutsceneSkippable = skippable;
        // Stored so EndCutscene can tell the UI whether letterboxing has to be removed.
        m_cutsceneLetterbox = letterbox;
        m_cutsceneSkipped = false;
        TriggerEvent.Skipped = false;
        m_cutsceneSkipTimer = 0f;

        // Disable behaviours
        LookAtPlayer.SetActive(false);
        RotationInterpolator.SetActive(false);
        TargetRotator.SetActive(false);

        // Letterbox and such
        SingletonBehaviour<IngameUIManager>.Instance.StartCutscene(m_cutsceneLetterbox);

        // Game state
        SingletonBehaviour<GameManager>.Instance.StartCutscene();
    }
    /// <summary>
    /// This method is used when a cutscene event, which calls the game manager's event handler calls the end positions.
    /// The method should set back zoom levels, track and look at targets and re-enable components.
    /// Resumes game mechanics eg. car control and repeating behaviours.
    /// </summary>
    public void EndCutscene(CameraSetup setup) {
        // Every cutscene end restores the default speed, so a speed set during a cutscene does not
        // carry over.
        SetCameraSpeed(m_defaultSpeed);
        SingletonBehaviour<IngameUIManager>.Instance.EndCutscene(m_cutsceneLetterbox);

        // A null setup only restores speed, UI, time scale and game state and keeps the current
        // camera type.
        if (setup) {

            // Update current camera type
            CurrentCameraType = setup.Type;

            // Default camera
            if (setup.Type == CameraSetup.CameraType.Default) {
                InitializeDefault();

                // New location camera
            } else if (setup.Type == CameraSetup.CameraType.NewLocation) {
                InitializeNewLocation(setup);

                // LookAt camera
            } else if (setup.Type == CameraSetup.CameraType.LookAt) {
                InitializeLookAt(setup);

                // Smooth rotation
            } else if (setup.Type == CameraSetup.CameraType.SmoothRotation) {
                InitializeSmoothRotation(setup);

            } else if (setup.Type == CameraSetup.CameraType.NewYRotation) {
                InitializeNewYRotation(setup);

            } else if (setup.Type == CameraSetup.CameraType.NewDefault) {
                InitializeNewDefault(setup);

            } else if (setup.Type == CameraSetup.CameraType.ThirdPerson) {
                InitializeThirdPerson(setup);

            } else if (setup.Type == CameraSetup.CameraType.TargetRotation) {
                InitializeTargetRotator(setup);

            }
        }

        // Restores the level time scale, which also undoes the 5x fast-forward set by
        // SkipCutscene.
        Time.timeScale = SingletonBehaviour<LevelData>.Instance.TimeScale;
        TriggerEvent.Skipped = false;

        SingletonBehaviour<GameManager>.Instance.EndCutscene();
    }
    // Default camera, no cutscene end setup
    private void InitializeDefault() {
        // Re-attach first, since NewLocation and LookAt detach the move parent.
        CameraMoveParent.parent = CameraFollower.transform;

        // Default dummy
        GameObject defaultDummy = new GameObject("SetupDummy");

        // A temporary setup is built from the values cached at start, so the default look reuses
        // the NewDefault path.
        CameraSetup_NewDefault setup = defaultDummy.AddComponent<CameraSetup_NewDefault>();
        // Use the default camera values updated on start to setup a new camera
        setup.PreInitialize(m_defaultRotX, m_defaultRot, m_defaultPosY, m_defaultDistance);
        InitializeNewDefault(setup);

        // Set after InitializeNewDefault, which already writes Default; kept so this path always
        // ends as Default.
        CurrentCameraType = CameraSetup.CameraType.Default;
        Destroy(defaultDummy);
    }
    // NewDefault camera-settable values, disregarding eg. rotation and position
    private void InitializeNewDefault(CameraSetup setup) {
        CameraMoveParent.parent = CameraFollower.transform;

        CameraSetup_NewDefault _setup = setup.GetComponent<CameraSetup_NewDefault>();

        // Create temporary dummy object to mimic the future camera position and rotation
        GameObject dummy = new GameObject("CameraDummy");
        dummy.transform.position = CameraFollower.transform.position;
        // Parented at the follower origin so the local z offset below is measured along the
        // follower's facing.
        dummy.transform.parent = CameraFollower.transform;

        RotationInterpolator.SetNewRotationTarget(_setup.GetRotation());
        RotationInterpolator.SetActive(true);

        // Move the dummy back locally by the setup distance
        Vector3 localPos = dummy.transform.localPosition;
        localPos.z -= _setup.Distance;
        dummy.transform.localPosition = localPos;

        // Add Y height
        Vector3 posWithHeight = dummy.transform.position;
        // PosY is a world height, not an offset from the player.
        posWithHeight.y = _setup.PosY;
        dummy.transform.position = posWithHeight;

        // Rotate back for camera to look from the front
        Vector3 dirToFollower = dummy.transform.position - CameraFollower.transform.position;
        // Facing back towards the follower, so the camera looks at the player from behind.
        dummy.transform.rotation = Quaternion.LookRotation(-dirToFollower);

        Vector3 localRot = dummy.transform.eulerAngles;
        localRot.x = _setup.CameraLocalRotX;
        dummy.transform.eulerAngles = localRot;
        SetLocalTargetPositionRotation(new PositionRotationPair(dummy.transform.position, dummy.transform.rotation));

        CurrentCameraType = CameraSetup.CameraType.Default;
        // Only the computed pose is kept in LocalStaticTarget; the dummy is only a helper.
        Destroy(dummy);
    }
    // NewYRotation camera, rotation tracked from a transform rotation
    private void InitializeNewYRotation(CameraSetup setup) {
        CameraSetup_NewYRotation _setup = setup.GetComponent<CameraSetup_NewYRotation>();
        RotationInterpolator.SetNewRotationTarget(_setup.GetTargetRotation());
        RotationInterpolator.SetActive(true);

        CurrentCameraType = CameraSetup.CameraType.Default;
    }
    // New location camera, old local position is lost when this is called
    private void InitializeNewLocation(CameraSetup setup) {
        CameraSetup_NewLocation _setup = setup.GetComponent<CameraSetup_NewLocation>();

        // Make move parent independent of the movements for this frame and set new rotation
        CameraMoveParent.parent = null;
        SingletonBehaviour<PlayerCharacter>.Instance.SetPositionExternally(_setup.GetPlayerPosData().Position);
        SetFollowerWorldPositionRotation(_setup.GetPlayerPosData());
        // Set the new target, this will lerp the camera to the new position
        SetLocalTargetPositionRotation(_setup.GetCameraTransformData());
        CameraMoveParent.parent = CameraFollower.transform;

        CurrentCameraType = CameraSetup.CameraType.Default;
    }
    // LookAt camera, it is a temporary cuttsene
    private void InitializeLookAt(CameraSetup setup) {
        CameraSetup_LookAt _setup = setup.GetComponent<CameraSetup_LookAt>();

        // Stays detached while LookAt is active; only the Default, NewDefault and NewLocation
        // paths re-attach it.
        CameraMoveParent.parent = null;
        LookAtPlayer.SetActive(true);
        SetTargetData(_setup.GetCameraTransformData());

        CurrentCameraType = CameraSetup.CameraType.LookAt;
    }
    // SmoothRotation camera, rotation tracked from two transforms
    private void InitializeSmoothRotation(CameraSetup setup) {
        CameraSetup_SmoothRotation _setup = setup.GetComponent<CameraSetup_SmoothRotation>();

        // Set up rotation interpolator
        RotationInterpolator.Initialize(_setup.m_startNode, _setup.m_endNode);
        RotationInterpolator.SetActive(true);
        RotationInterpolator.SetSpeed(_setup.m_rotateSpeed);

        CurrentCameraType = CameraSetup.CameraType.SmoothRotation;
    }
    private void InitializeThirdPerson(CameraSetup setup) {
        CameraSetup_ThirdPerson _setup = setup.GetComponent<CameraSetup_ThirdPerson>();

        RotationInterpolator.SetActive(true);
        RotationInterpolator.SetSpeed(_setup.m_rotateSpeed);
        // Tighter follow value used only in third person; other setups do not restore it.
        CameraFollower.m_speed = 2.6f;

        LookAtPlayer.SetActive(false);

        _setup.SetActive(true);

        CurrentCameraType = CameraSetup.CameraType.ThirdPerson;
    }
    private void InitializeTargetRotator(CameraSetup setup) {
        CameraSetup_TargetRotate _setup = setup.GetComponent<CameraSetup_TargetRotate>();

        // Runs first for the position and rotation target, then turns the interpolator off so
        // TargetRotator alone steers rotation.
        InitializeNewDefault(setup);

        TargetRotator.SetActive(true);
        TargetRotator.SetTarget(_setup.m_target);
        RotationInterpolator.SetActive(false);
    }
    /// <summary>
    /// Sets the speed of the camera
    /// </summary>
    /// <param name="speed">As name states</param>
    public void SetCameraFollowerSpeed(float speed) {
        CameraFollower.m_speed = speed;
    }
    /// <summary>
    /// Sets the rendering of the camera
    /// </summary>
    /// <param name="enabled">As name states</param>
    public void SetCameraEnabled(bool enabled) {
        IngameCamera.enabled = enabled;
    }
    /// <summary>
    /// Sets the speed parameter of the move parent and position updater
    /// </summary>
    /// <param name="speed">As name states</param>
    public void SetCameraSpeed(float speed) {
        Speed = speed;
    }
    /// <summary>
    /// Main method that calls the shake from the actual camera GO (IngameCamera)
    /// </summary>
    public void Shake(CameraShakeValues values) {
        // At most one shake every 2 seconds; calls inside that window are dropped.
        if (m_shakeTimer > 2f) {
            IngameCamera.Shake(values);
            m_shakeTimer = 0f;
        }
    }
    /// <summary>
    /// Sets the current cutscene on fast forward
    /// </summary>
    public void SkipCutscene() {
        // Guarded so repeated clicks cannot set the time scale again.
        if (m_cutsceneSkipped) {
            return;
        }
        m_cutsceneSkipped = true;
        TriggerEvent.Skipped = true;
        Time.timeScale = 5f;
    }
}
