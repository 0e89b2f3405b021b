using UnityEngine;

/// <summary>
/// Custom requirements for triggering an action, like only allowing it if the player is carrying a specific object
/// </summary>
public class CustomRequirements : MonoBehaviour 
{
	public bool m_useMinimumTime = true;
	public float m_minimumTimeBetween;
	public bool m_onlyTriggerableByCarryObject;

	private float m_timer;
		
	private void Start () 
	{
		// Starting at infinity lets the first trigger pass the minimum-time check.
		m_timer = Mathf.Infinity;
	}

	/// <summary>
	/// Called by a Carry Object when it will switch the node its on
	/// </summary>
	/// <returns>If the animation is triggerable at the moment</returns>
	public bool CanTrigger(GameObject obj)
	{
		if (m_onlyTriggerableByCarryObject)
		{
			// For carry-only objects, obj must be the very object the player carries.
			if (!SingletonBehaviour<PlayerCharacter>.Instance.IsCarryingObject) return false;
			if (SingletonBehaviour<PlayerCharacter>.Instance.CarryObject.gameObject != obj) return false;
		}

		// Only trigger if the minimum time is up since the last trigger.
		if (m_useMinimumTime && m_timer >= m_minimumTimeBetween)
		{
			// The cooldown restarts only on a successful trigger.
			m_timer = 0;
			return true;
		}

		// With the minimum time off, every call that passes the carry check succeeds.
		return !m_useMinimumTime || m_timer >= m_minimumTimeBetween;
	}
		
	private void Update () 
	{
		m_timer += Time.deltaTime;
	}
}
