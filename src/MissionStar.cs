/*
 * Marks a star tied to one mission type and sub type, turns it to face the CameraManager's camera
 * every frame, and deactivates it when asked.
 */
using UnityEngine;

public class MissionStar : MonoBehaviour
{
    public MissionType MissionType { get; private set; }
    public MissionSubType MissionSubType { get; private set; }
    public void SetMission(MissionType type, MissionSubType subType)
    {
        MissionType = type;
        MissionSubType = subType;
    }

    public void Hide()
    {
        gameObject.SetActive (false);
    }

    private void LateUpdate()
    {
        transform.LookAt (SingletonBehaviour<CameraManager>.Instance.Camera.transform);
    }
}
