/*
 * Controls one of two rings, Top or Bottom, that turn through Rigidbody torque about the z axis.
 * Initialize fills the slot labels with multipliers or abbreviated coin prizes, then starts an
 * idle coroutine that adds a small torque every frame. Spin adds a random impulse, and IsSpinning
 * lets a caller detect when the ring has come to rest. GetPrizeIndex maps the z angle to a
 * 45-degree sector, and Stabilize eases the ring onto that sector's angle. SetDim toggles the
 * ring's dim overlays according to its type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpinnerRing : MonoBehaviour
{
	public enum Type { Top, Bottom }
	public Type m_type;

	private Rigidbody m_rb;
	public Spinner.State m_afterState;
	/// <summary>
	/// x is the smallest and y the largest impulse Spin can apply.
	/// </summary>
	public Vector2 m_forceMinMax;
	public float m_idleForce;

	public SpinnerSlot[] m_slots;

	public GameObject m_dimFull, m_dimHole;

	private Coroutine m_idleRoutine;
	/// <summary>
	/// Last 45-degree sector seen by ValidForTickAudio.
	/// </summary>
	private int m_lastIndex;

	private void Initialize()
	{
		m_rb = GetComponent<Rigidbody>();
		// Raises Unity's low default angular velocity limit, which would otherwise cap a Spin
		// impulse.
		m_rb.maxAngularVelocity = 10000;
		Idle();
	}
	
	public void Initialize(int[] multipliers)
	{
		Initialize();
		// multipliers needs at least one entry per slot. A value of 3 gives the label "3X".
		for (int i = 0; i < m_slots.Length; i++)
		{
			m_slots[i].Initialize(multipliers[i] + "X");
		}
	}

	public void Initialize(Spinner.Prize[] prizes)
	{
		Initialize();
		for (int i = 0; i < m_slots.Length; i++)
		{
			m_slots[i].Initialize(StringFormats.AbbreviateNumber(prizes[i].CoinPrize));
		}
	}

	public void RandomizeRotation()
	{
		StartCoroutine(RandomizeRotationDelay());
	}

	private IEnumerator RandomizeRotationDelay()
	{
		yield return new WaitForSeconds(0.1f);
		Vector3 euler = transform.eulerAngles;
		// After a 0.1 second delay, the z angle is set to a random value and x and y are kept.
		transform.rotation = Quaternion.Euler(euler.x, euler.y, UnityEngine.Random.Range(0f, 360f));
	}

	public void Idle()
	{
		// Stopping first leaves at most one idle coroutine running and clears any leftover spin.
		Stop();
		m_idleRoutine = StartCoroutine(IdleRoutine());
	}

	IEnumerator IdleRoutine()
	{
		while(true)
		{
			// Runs until Stop ends the coroutine, adding torque once per rendered frame.
			m_rb.AddTorque(Vector3.forward * m_idleForce * Time.fixedDeltaTime,ForceMode.Acceleration);
			yield return null;
		}
	}

	public void Spin()
	{
		float force = UnityEngine.Random.Range(m_forceMinMax.x, m_forceMinMax.y);
		m_rb.AddTorque(Vector3.forward * force, ForceMode.Impulse);
	}

	public void Stop()
	{
		if (m_idleRoutine != null)
			StopCoroutine(m_idleRoutine);
		m_rb.angularVelocity *= 0;
	}

	public bool IsSpinning()
	{
		// Angular velocity below 0.03 rad/s counts as stopped.
		return m_rb.angularVelocity.magnitude > 0.03f;
	}

	public int GetPrizeIndex()
	{
		// Sectors are 45 degrees wide and centred on multiples of 45. z=0 gives ceil(0.5)=1, z=30
		// gives ceil(52.5/45)=2, and z=350 wraps to 12.5, giving 1. The result is 1 to 8, or 0
		// only at exactly z=337.5.
		float rot = transform.eulerAngles.z + 22.5f;
		rot %= 360;
		return Mathf.CeilToInt(rot / 45f);
	}

	public bool ValidForTickAudio()
	{
		// Floor and %8 give a sector number from 0 to 7. Moving from z=20 to z=25 changes it from
		// 0 to 1, so one tick is reported per sector crossed.
		int i = (Mathf.FloorToInt((transform.eulerAngles.z + 22.5f) / 45f)) % 8;
		if (i != m_lastIndex)
		{
			m_lastIndex = i;
			return true;
		}
		return false;
	}

	public void Stabilize()
	{
		// Snaps to the nearest multiple of 45: z=30 gives index 2 and target 45, and z=10 gives
		// index 1 and target 0. C# % keeps the sign, so index 0 gives -45, which Euler treats the
		// same as 315.
		float rot = GetPrizeIndex() * 45 - 45;
		rot %= 360;
		StartCoroutine(RotateTo(rot));
	}

	IEnumerator RotateTo(float targetRot)
	{
		float rotateTime = 1;
		float timer = 0;
		while(timer <= 1)
		{
			Vector3 euler = transform.eulerAngles;
			Quaternion targetQt = Quaternion.Euler(euler.x, euler.y, targetRot);
			// Lerp starts from the current rotation each frame, so every step closes a growing
			// fraction of the remaining gap over about one second.
			transform.rotation = Quaternion.Lerp(transform.rotation, targetQt, timer);
			timer += Time.deltaTime / rotateTime;
			yield return null;
		}
	}

	public void SetDim(Spinner.Dim dim)
	{
		// Each ring shows at most one overlay. Top_ and Bottom_ values dim only the matching ring
		// and clear the other ring, while All_ values apply to both rings.
		switch (dim)
		{
			case Spinner.Dim.None:
				m_dimHole.SetActive(false);
				m_dimFull.SetActive(false);
				break;

			case Spinner.Dim.Bottom_Full:
				bool full = m_type == Type.Bottom;
				if (full)
				{
					m_dimHole.SetActive(false);
					m_dimFull.SetActive(true);
				}
				else
				{
					m_dimHole.SetActive(false);
					m_dimFull.SetActive(false);
				}
			break;

			case Spinner.Dim.Bottom_Hole:
				bool hole = m_type == Type.Bottom;
				if (hole)
				{
					m_dimHole.SetActive(true);
					m_dimFull.SetActive(false);
				}
				else
				{
					m_dimHole.SetActive(false);
					m_dimFull.SetActive(false);
				}
			break;


			case Spinner.Dim.Top_Full:
				// full and hole were declared in earlier case sections. A switch shares one scope
				// across its sections, so they are reassigned here instead of being redeclared.
				full = m_type == Type.Top;
				if (full)
				{
					m_dimHole.SetActive(false);
					m_dimFull.SetActive(true);
				}
				else
				{
					m_dimHole.SetActive(false);
					m_dimFull.SetActive(false);
				}
				break;

			case Spinner.Dim.Top_Hole:
				hole = m_type == Type.Top;
				if (hole)
				{
					m_dimHole.SetActive(true);
					m_dimFull.SetActive(false);
				}
				else
				{
					m_dimHole.SetActive(false);
					m_dimFull.SetActive(false);
				}
				break;

			case Spinner.Dim.All_Full:
				m_dimHole.SetActive(false);
				m_dimFull.SetActive(true);
				break;

			case Spinner.Dim.All_Holes:
				m_dimHole.SetActive(true);
				m_dimFull.SetActive(false);
				break;
		}
	}
}
