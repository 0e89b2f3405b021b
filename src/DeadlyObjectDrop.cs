/*
 * Once activated, this object keeps spawning copies of a prefab from its own position. It also
 * follows the player across the ground whenever the player stands inside a given collider's
 * bounds. Activate raises the flag that both the drop coroutine and Update read, and each call
 * starts another drop cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An object that drops another object (Project D)
/// </summary>
public class DeadlyObjectDrop : MonoBehaviour 
{
	public GameObject m_droppableObject;
	public Collider m_collider;
	private bool canDrop;

	/// <summary>
	/// Start the droppable cycle
	/// </summary>
	public void Activate()
	{
		canDrop = true;
		StartCoroutine (DropCycle ());
	}
		
	private IEnumerator DropCycle()
	{
		while (canDrop)
		{
			yield return new WaitForSeconds (4);
			// The drop rotation is this object's rotation plus a random tilt of up to 20 degrees
			// either way on each axis, for example (5, -12, 18).
			Quaternion _rotation = this.gameObject.transform.rotation * Quaternion.Euler (new Vector3 (Random.Range (-20f, 20f), Random.Range (-20f, 20f), Random.Range (-20f, 20f)));
			Instantiate (m_droppableObject, this.gameObject.transform.position, _rotation);
		}
	}

	void Update()
	{
		if (canDrop)
		{
			if(m_collider.bounds.Contains(SingletonBehaviour<PlayerCharacter>.Instance.transform.position))
			{
				// Only x and z follow the player; y is kept, so drops keep falling from the same
				// height.
				this.gameObject.transform.position = new Vector3 (SingletonBehaviour<PlayerCharacter>.Instance.transform.position.x, this.gameObject.transform.position.y, SingletonBehaviour<PlayerCharacter>.Instance.transform.position.z);
			}
		}
	}
}
