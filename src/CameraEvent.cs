/*
 * Uses a camera only as a pose marker. It is disabled at Start so it never renders, and Activate
 * sends its position, rotation and speed to CameraManager as the next target.
 */
using UnityEngine;

[System.Serializable]
public class CameraEvent : MonoBehaviour
{
	public Camera m_camera;
	/// <summary>
	/// Read by CameraEventSequence as the seconds to hold this event before the next one.
	/// </summary>
	public float m_duration;
	public float m_speed = 30f;

	public virtual void Start()
	{
		m_camera.enabled = false;
	}

	public void Activate()
	{
		PositionRotationPair data = new PositionRotationPair();

		data.Position = m_camera.transform.position;
		data.Rotation = m_camera.transform.rotation;

		CameraManager.Instance.SetTargetData(data);
		CameraManager.Instance.SetCameraSpeed(m_speed);
	}

	public PositionRotationPair GetCameraWorldData()
	{
		return new PositionRotationPair(m_camera.transform.position, m_camera.transform.rotation);
	}
}
