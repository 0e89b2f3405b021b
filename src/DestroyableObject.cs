/*
 * Breaks when a Player-tagged object touches it, through either a collision or a trigger,
 * depending on whether the player is in special. At Start it spawns its explosion effect as a
 * child. If MissionManager allows a Dash star for this object type, it also places a mission star
 * above itself. Breaking plays the effect, invokes OnDestroy, reports Dash progress at most once,
 * and can deactivate the object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An object that breaks when colliding with the player
/// </summary>
public class DestroyableObject : MonoBehaviour 
{
    /// <summary>
    /// Used for Project D
    /// </summary>
    public Action OnDestroy;

	/// <summary>
	/// All breaks regardless of special, OnlyTouch needs the player outside special, and
	/// OnlySpecial needs it inside.
	/// </summary>
	public enum DestroyType
	{
		All,
		OnlyTouch,
		OnlySpecial
	}

	[Header ("MISSION")]
	public DestroyType m_type;
	public MissionSubType m_missionObjectType;
	public float m_missionStarOffset = 3;
	public Transform m_missionStarParent;
	private GameObject m_missionStar;

	[Header ("DESTROY PROPERTIES")]
	public bool m_destroyOnBreak;
	public ExplosionEffect m_explosionEffectPrefab;
	private ExplosionEffect m_explosionEffect;

	private bool m_activated;

	void Start()
	{
		GameObject go = Instantiate (m_explosionEffectPrefab.gameObject, transform.position, Quaternion.identity);
		go.transform.parent = gameObject.transform;

		m_explosionEffect = go.GetComponent<ExplosionEffect> ();

		Initialize ();
	}

	void Initialize ()
	{
		if (SingletonBehaviour<MissionManager>.Instance.IsValidForMissionStar (MissionType.Dash, m_missionObjectType))
		{
			CreateMissionStar ();
		}
	}

	private void CreateMissionStar ()
	{
		m_missionStar = SingletonBehaviour<MissionManager>.Instance.CreateMissionStar (MissionType.Dash, m_missionObjectType);
		m_missionStar.transform.position = transform.position;
		Vector3 newPos = m_missionStar.transform.position;
		// With the default offset of 3, an object at y = 10 gets its star at y = 13.
		newPos.y += m_missionStarOffset;
		m_missionStar.transform.position = newPos;
		// Without an explicit parent the star goes under this object's parent, not under this
		// object, so deactivating this object on break does not take the star with it.
		if (m_missionStarParent == null) {
			m_missionStarParent = transform.parent;
		} 
		m_missionStar.transform.parent = m_missionStarParent;
	}

	void OnCollisionEnter(Collision col)
	{
		Trigger (col.gameObject);
	}

	void OnTriggerEnter(Collider col)
	{
		Trigger (col.gameObject);
	}

	private void Trigger(GameObject colObject)
	{
		if (colObject.tag != "Player") {
			return;
		}

		if (m_type == DestroyType.All) {
			Break ();
		} else if (m_type == DestroyType.OnlyTouch && !SingletonBehaviour<PlayerCharacter>.Instance.InSpecial) {
			Break ();
		} else if (m_type == DestroyType.OnlySpecial && SingletonBehaviour<PlayerCharacter>.Instance.InSpecial) {
			Break ();
		}
	}

	private void Break()
	{
		m_explosionEffect.Play ();
        if (OnDestroy != null) { OnDestroy(); }
        ReportMissionProgress ();
		if(m_destroyOnBreak)
		{
			gameObject.SetActive(false);
		}
	}

	private void ReportMissionProgress()
	{
		// The flag makes progress count once even if Break runs again, for example when a
		// collision and a trigger both fire, or when the object is not destroyed on break.
		if(m_activated)return;
		if(m_missionStar != null)
		{
			m_missionStar.GetComponent<MissionStar>().Hide();
			SingletonBehaviour<MissionManager>.Instance.ReportProgress(new MissionDefinition(MissionType.Dash, m_missionObjectType,0,1f),1);
		}
		m_activated = true;
	}
}
