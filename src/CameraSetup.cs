using UnityEngine;

/// <summary>
/// Base for all camera setups
/// </summary>
public class CameraSetup : MonoBehaviour {
    public CameraType Type { get; set; }
    
    /// <summary>
    /// A new type must also be handled in CameraManager.EndCutscene, otherwise it only changes
    /// CurrentCameraType.
    /// </summary>
    public enum CameraType //如果新增類型也要去CameraManager裡面註冊一次
	{
		Default,
		NewLocation,
		LookAt,
		SmoothRotation,
        LevelEnd,
        NewYRotation,
        NewDefault,
        ThirdPerson,
        TargetRotation
	}
}
