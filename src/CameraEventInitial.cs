/*
 * Captures the in-game camera's pose on Awake in a new disabled camera node, so that a sequence
 * can move back to the starting view.
 */
using UnityEngine;

public class CameraEventInitial : CameraEvent
{
	/// <summary>
	/// The empty override keeps the base Start from running, since Awake already disabled the
	/// camera.
	/// </summary>
	public override void Start()
	{
	}

	void Awake()
	{
		Camera orig = FindObjectOfType<IngameCamera>().GetComponent<Camera>();

		GameObject node = new GameObject("InitialCameraNode");
		m_camera = node.AddComponent<Camera>();

		node.transform.position = orig.transform.position;
		node.transform.rotation = orig.transform.rotation;

		m_camera.enabled = false;
	}
}
