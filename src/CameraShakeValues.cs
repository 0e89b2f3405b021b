/*
 * Shake strength and duration, editable in the inspector and passed to CameraManager.Shake.
 */
using UnityEngine;
[System.Serializable]
public class CameraShakeValues {
    [Range(0f, 5f)]
    public float Power = 0.5f;
    [Range(0.1f, 5f)]
    public float Time = 1f;

    public CameraShakeValues(float power, float time) {
        Power = power;
        Time = time;
    }
}
