/*
 * Applies the inspector's trigger and kinematic choices to the required Collider and Rigidbody
 * when the object starts. By default the object becomes a kinematic trigger.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Rigidbody))]
public class TriggerableObject : MonoBehaviour
{
	[Header("0 -> Camera Ramp Up")]
	[Header("1 -> Cookie Scatter")]
	public int m_identifierIndex;
	
	public bool m_isTrigger = true;
	public bool m_isKinematic = true;

	void Start ()
	{
		// The flags are read only once, so changing them later has no effect.
		GetComponent<Collider>().isTrigger = m_isTrigger;
		GetComponent<Rigidbody>().isKinematic = m_isKinematic;
	}
}
