/*
 * A pickup that attaches itself to the player on trigger contact. StartCarry only goes ahead in
 * game, when the player's hands are empty and pickup is allowed. It then registers with the
 * player, hides decor, shrinks the object and starts a coroutine that keeps it hovering at the
 * player. EndCarry stops that coroutine and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class CarriableObject : MonoBehaviour
{
	public bool m_enabledOnStart = true;
	
	public Vector3 m_carryOffset;
	public GameObject[] m_hideObjects;
	public ParticleSystem m_highlightParticle;

	public float m_scaleFactor = 0.5f;
	public float m_hoverHeight = 1f;
	public float m_hoverSpeed = 1f;

	public bool m_rotateWithPlayer;

	private bool m_activated;

	public bool HasBeenUsed { get; private set; }
	public AudioClipData m_pickupAudio;

	public EventTrigger.TriggerEvent m_customEventOnCarry;

	Coroutine m_keepPositionRoutine;

	bool m_canBePickedUp = true;

	void Start()
	{
		if (m_enabledOnStart)
			m_canBePickedUp = true;
		else
			m_canBePickedUp = false;
	}

	public void SetPickable(bool pickable)
	{
		m_canBePickedUp = pickable;
	}

	void OnTriggerEnter(Collider col)
	{
		// m_activated is set once the object is carried, so later trigger contacts are ignored.
		if (m_activated)
			return;

		if(col.tag == "Player")
		{
			StartCarry();
		}
	}
	
	void StartCarry()
	{
		if (SingletonBehaviour<GameManager>.Instance.GameState != GameState.Ingame)
			return;

		if (SingletonBehaviour<PlayerCharacter>.Instance.IsCarryingObject)
			return;

		if (!m_canBePickedUp)
			return;

		SingletonBehaviour<PlayerCharacter>.Instance.StartCarry(this);

		SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_pickupAudio);

		m_activated = true;

		for (int i = 0; i < m_hideObjects.Length; i++)
		{
			m_hideObjects[i].SetActive(false);
		}

		transform.position = SingletonBehaviour<PlayerCharacter>.Instance.transform.position;

		// The default factor of 0.5 halves the object's size.
		transform.localScale *= m_scaleFactor;

		if(m_highlightParticle)
		{
			// Once destroyed, the particle reference tests false, so UpdateParticleState returns
			// at its first check.
			Destroy(m_highlightParticle);
		}

		m_keepPositionRoutine = StartCoroutine(KeepPosition());
		CustomEvents();
	}

	public void EndCarry()
	{
		if (m_keepPositionRoutine != null)
			StopCoroutine(m_keepPositionRoutine);

		Destroy(gameObject);
	}

	void Update()
	{
		UpdateParticleState();
	}

	void UpdateParticleState()
	{
		if (!m_highlightParticle)
			return;

		// While the object is not pickable, the particle keeps whatever play state it had.
		if (!m_canBePickedUp)
		{
			return;
		}

		if (SingletonBehaviour<PlayerCharacter>.Instance.IsCarryingObject)
		{
			m_highlightParticle.Stop();
			return;
		}

		bool playerCarrying = SingletonBehaviour<PlayerCharacter>.Instance.IsCarryingObject;

		if(playerCarrying && m_highlightParticle.isPlaying)
		{
			m_highlightParticle.Stop();
		}
		else if(!m_highlightParticle.isPlaying)
		{
			m_highlightParticle.Play();
		}
	}

	IEnumerator KeepPosition()
	{
		while (true)
		{
			transform.position = SingletonBehaviour<PlayerCharacter>.Instance.transform.position;
			transform.position += m_carryOffset;

			Vector3 pos = transform.position;
			// Y is rebuilt from scratch: a sine of level time swinging between plus and minus half
			// of m_hoverHeight, plus offset y and player y. With height 1, offset y 2 and player y
			// 0, it bobs between 1.5 and 2.5.
			pos.y = Mathf.Sin(Time.timeSinceLevelLoad * m_hoverSpeed) * 0.5f * m_hoverHeight;
			pos.y += m_carryOffset.y + SingletonBehaviour<PlayerCharacter>.Instance.transform.position.y;

			transform.position = pos;

			if (m_rotateWithPlayer)
			{
				Vector3 rot = SingletonBehaviour<PlayerCharacter>.Instance.transform.eulerAngles;
				// Only yaw follows the player; pitch and roll keep the object's own values.
				rot.x = transform.eulerAngles.x;
				rot.z = transform.eulerAngles.z;

				transform.eulerAngles = rot;
			}

			yield return null;
		}
	}

	void CustomEvents()
	{
		// The carry event is raised with fresh pointer data for the current event system, because
		// EventTrigger callbacks take event data.
		PointerEventData eventData = new PointerEventData(EventSystem.current);
		m_customEventOnCarry.Invoke(eventData);
	}

	public void SetUsed(bool used)
	{
		HasBeenUsed = used;
	}
}
