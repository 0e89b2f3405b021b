/*
 * Kills the player with the configured cause when a Player-tagged collider enters its trigger,
 * then plays an optional sound and shakes the camera. Disable turns the check off.
 */
using UnityEngine;

/// <summary>
/// An object with which colliding kills the player with a certain DeathCause
/// </summary>
[RequireComponent(typeof(Collider))]
public class DeathObject : MonoBehaviour 
{
	[Header("Requires a trigger collider to activate on Player-collision.")]
	[Space(10)]
	public PlayerCharacter.DeathCause m_causeOfDeath;
    public AudioClipData m_audioOnDeath;
	public CameraShakeValues m_cameraShakeValues;

	private bool m_active = true;

	public void Disable()
	{
		m_active = false;
	}

	void OnTriggerEnter(Collider col)
	{
		if (!m_active) return;

		if(col.tag == "Player")
			Die ();
	}

	private void Die()
	{
		// No death is applied once the level has ended, so a late contact cannot undo reaching the
		// end.
		if (SingletonBehaviour<GameManager>.Instance.GameState == GameState.LevelEnd) return;
		SingletonBehaviour<PlayerCharacter>.Instance.Die (m_causeOfDeath);
        if (m_audioOnDeath.Clip != null) { SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_audioOnDeath, false); }
		SingletonBehaviour<CameraManager>.Instance.Shake(m_cameraShakeValues);
	}
}
