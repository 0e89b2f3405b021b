/*
 * Caches the camera and shakes the transform's local position with random offsets that fade
 * linearly to zero over the given time, then puts it back at the starting position.
 */
using UnityEngine;
using System.Collections;

public class IngameCamera : MonoBehaviour {

    public Camera Camera { get; private set; }

    private void Awake() {
        Camera = GetComponent<Camera>();
    }

    public void Shake( CameraShakeValues values ) {
        if ( values.Power <= 0f || values.Time <= 0f ) {
            // do not allow camera shake with zero values
            return;
        }

        StartCoroutine( ShakeCamera( values ) );
    }

    private IEnumerator ShakeCamera( CameraShakeValues values ) {
        float timer = 0f;
        // The starting position is captured once here, so the final assignment restores it
        // exactly, whatever offset the last frame left.
        Vector3 origPos = transform.localPosition;

        // this should shake the camera until the values.Time is over
        while ( timer <= 1f ) {
            // The timer is normalised to 0..1. With Time 0.5 at 60 fps, each frame adds about
            // 0.033, so the shake lasts about 30 frames.
            timer += Time.deltaTime / values.Time;

            // Damp falls from 1 to 0. At timer 0.25 with Power 0.2, each axis offset lies within
            // ±0.15.
            float damp = 1f - timer;
            float x = Random.Range( -values.Power, values.Power ) * damp;
            float y = Random.Range( -values.Power, values.Power ) * damp;
            float z = Random.Range( -values.Power, values.Power ) * damp;
            var pos = new Vector3( x, y, z );

            transform.localPosition = origPos + pos;

            yield return null;
        }

        transform.localPosition = origPos;
    }
}
