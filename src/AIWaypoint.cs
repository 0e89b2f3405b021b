/*
 * Exposes this object's position as an AI navigation target, gives its straight-line distance to a
 * point, and draws a red gizmo.
 */
using UnityEngine;

public class AIWaypoint : MonoBehaviour 
{
	public Vector3 Destination
	{
		get
		{ 
			return transform.position; 
		}
	}

	public float DistanceToWaypoint(Vector3 target)
	{
		return (target - transform.position).magnitude;
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(transform.position, 2f);
	}
}
