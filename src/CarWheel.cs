/*
 * Front wheels ease their steering parent's local yaw toward a target angle each frame, starting
 * from 180. Any wheel can spin its tire mesh on request and tracks ground contact from collision
 * callbacks.
 */
using UnityEngine;

public class CarWheel : MonoBehaviour
{
	public enum Position
	{
		Front,
		Rear
	}
	public Position m_position;
	public bool IsGrounded { get; private set; }
	float m_turnTarget;
	public Transform m_rotateParent;
	float m_turnSpeed = 10f;

	Transform m_tireMesh;

	void Start()
	{
		m_tireMesh = GetComponentInChildren<MeshRenderer>().transform;

		SetTargetRotation(180);
	}

	void Update()
	{
		if (m_position == Position.Rear)
			return;
		
		Vector3 targetRotation = m_rotateParent.localEulerAngles;
		
		// Lerp by turnSpeed*deltaTime closes a share of the remaining gap each frame, about one
		// sixth at 60 fps, so the wheel eases toward the target instead of snapping.
		targetRotation.y = Mathf.Lerp(targetRotation.y, m_turnTarget, m_turnSpeed*Time.deltaTime);

		m_rotateParent.localEulerAngles = targetRotation;
	}

	public void SetTargetRotation(float target)
	{
		m_turnTarget = target;
	}

	public void RotateThroughSpeed(float velocity)
	{
		Vector3 rot = m_tireMesh.localEulerAngles;
		rot.z += velocity;

		m_tireMesh.localEulerAngles = rot;
	}

	void OnCollisionEnter()
	{
		IsGrounded = true;
	}

	void OnCollisionStay()
	{
		IsGrounded = true;
	}

	void OnCollisionExit()
	{
		IsGrounded = false;
	}
}
