/*
 * Runs a cutscene. It activates each CameraEvent in order, holds each for its m_duration, then
 * ends the cutscene with the end setup if one is set, marks the sequence as completed and saves
 * the player's revive point.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CameraEventSequence : MonoBehaviour
{

	public CameraEvent[] m_sequence;
	public CameraSetup m_endCameraSetup;

	public bool m_skippable = true;
	public bool m_letterbox = true;

	public bool HasCompleted { get; private set; }

	public void Activate()
	{
		StartCoroutine(EventSequence());
	}

	IEnumerator EventSequence()
	{
		CameraManager.Instance.StartCutscene(m_skippable, m_letterbox);

		for (int i = 0; i < m_sequence.Length; i++)
		{
			m_sequence[i].Activate();
			// With durations 2 and 3, the second event starts 2 s in and the sequence ends about 5
			// s after Activate.
			yield return new WaitForSeconds(m_sequence[i].m_duration);
		}

		// Without an end setup, EndCutscene is not called here.
		if (m_endCameraSetup)
			CameraManager.Instance.EndCutscene(m_endCameraSetup);

		// Set only after every event has run, so readers see false for the whole sequence.
		HasCompleted = true;

		PlayerCharacter.Instance.SaveRevivePoint();
	}

	public PositionRotationPair GetCameraWorldDataByIndex(int i)
	{
		if (i >= m_sequence.Length)
		{
			Debug.LogError("Trying to fetch non-existing camera data in " + gameObject.name);
		}

		return m_sequence[i].GetCameraWorldData();
	}
}
