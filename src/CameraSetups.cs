/*
 * Each component marks a camera mode for CameraManager. Start writes its CameraType into Type, and
 * CameraManager.EndCutscene later branches on that Type and calls GetComponent for the matching
 * subclass to read its poses, distances or speeds. CameraSetup_NewDefault can instead be filled by
 * PreInitialize, and CameraSetup_ThirdPerson keeps feeding rotations to the manager's interpolator
 * every frame once it is switched on.
 */
using UnityEngine;
using Dreamteck.Splines;

#region CameraSetups
public class CameraSetup_Default : CameraSetup {
    private void Start() {
        Type = CameraType.Default;
    }
}
public class CameraSetup_LookAt : CameraSetup {
    public Camera m_camera;
    private void Start() {
        // Rendering is switched off so this camera serves only as a placed pose, which
        // GetCameraTransformData copies into the camera target.
        m_camera.enabled = false;
        Type = CameraType.LookAt;
    }
    public PositionRotationPair GetCameraTransformData() {
        return new PositionRotationPair(m_camera.transform.position, m_camera.transform.rotation);
    }
}
public class CameraSetup_NewDefault : CameraSetup {
    public bool m_update;
    public Transform m_takeRotAndPosFrom;    //我覺得跟有時不確定Position和Rotation給什麼值可以用 這個塞他的方式會比較簡單
    public float m_distance;
    public float m_xRotation;
    public float CameraLocalRotX { get; private set; }
    public Quaternion ParentRotation { get; private set; }
    public float PosY { get; private set; }
    public float Distance { get; private set; }

    /// <summary>
    /// PreInitialize sets this flag so Start returns early and keeps the passed values instead of
    /// overwriting them from the inspector fields.
    /// </summary>
    private bool m_preInitialized;

    public void PreInitialize(float rotX, Quaternion rot, float posY, float dist) {
        CameraLocalRotX = rotX;
        ParentRotation = rot;
        PosY = posY;
        Distance = dist;
        m_preInitialized = true;
    }
    public virtual void Start() {
        Type = CameraType.NewDefault;
        if (m_preInitialized) {
            return;
        }
        CameraLocalRotX = m_xRotation;
        ParentRotation = m_takeRotAndPosFrom.rotation;
        PosY = m_takeRotAndPosFrom.position.y;
        Distance = m_distance;
    }
    private void Update() {
        // This is a one-shot inspector toggle. It copies the fields again and reapplies this setup
        // through EndCutscene, which also restores the level time scale and game state, then
        // clears itself so it fires once per toggle.
        if (m_update) {
            CameraLocalRotX = m_xRotation;
            ParentRotation = m_takeRotAndPosFrom.rotation;
            PosY = m_takeRotAndPosFrom.position.y;
            Distance = m_distance;
            SingletonBehaviour<CameraManager>.Instance.EndCutscene(this);
            m_update = false;
        }
    }
    public Quaternion GetRotation() {
        return ParentRotation;
    }
}
public class CameraSetup_NewLocation : CameraSetup {
    public Camera m_newCamera;
    public Transform m_newPlayerPos;
    private void Start() {
        m_newCamera.enabled = false;
        Type = CameraType.NewLocation;
    }
    public PositionRotationPair GetCameraTransformData() {
        return new PositionRotationPair(m_newCamera.transform.position, m_newCamera.transform.rotation);
    }
    public PositionRotationPair GetPlayerPosData() {
        return new PositionRotationPair(m_newPlayerPos.position, m_newPlayerPos.rotation);
    }
}
public class CameraSetup_NewYRotation : CameraSetup {
    public Transform m_takeRotationFrom;
    private void Start() {
        Type = CameraType.NewYRotation;
    }
    public Quaternion GetTargetRotation() {
        return m_takeRotationFrom.rotation;
    }
}
public class CameraSetup_SmoothRotation : CameraSetup {
    public Transform m_startNode;
    public Transform m_endNode;
    public float m_rotateSpeed = 1f;
    private void Start() {
        Type = CameraType.SmoothRotation;
    }
}
/// <summary>
/// Deriving from NewDefault lets InitializeTargetRotator place the camera through
/// InitializeNewDefault, using the inherited distance, height and rotation, before handing m_target
/// to TargetRotator.
/// </summary>
public class CameraSetup_TargetRotate : CameraSetup_NewDefault {
    public Transform m_target;
    public override void Start() {
        base.Start();
        Type = CameraType.TargetRotation;
    }
}
public class CameraSetup_ThirdPerson : CameraSetup {
    public Transform m_followTarget;
    public float m_rotateSpeed;
    private bool m_active;
    private void Start() {
        Type = CameraType.ThirdPerson;
    }
    public void SetActive(bool active) {
        m_active = active;
    }
    private void Update() {
        if (!m_active) {
            return;
        }
        // This runs only after SetActive(true), which InitializeThirdPerson calls; each frame the
        // follow target's rotation becomes the interpolator's new target.
        SingletonBehaviour<CameraManager>.Instance.RotationInterpolator.SetNewRotationTarget(m_followTarget.rotation);
        SingletonBehaviour<CameraManager>.Instance.RotationInterpolator.ResetAxis(true, false, true);
    }
}
#endregion
