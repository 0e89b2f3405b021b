/*
 * Turns this object smoothly toward a target while it is active, and exposes the rotation it is
 * heading for. Both SetTarget and SetActive(true) are needed: Update does nothing while inactive
 * and reads m_target once active.
 */
using UnityEngine;

public class TargetRotator : MonoBehaviour
{
	public Quaternion TargetRotation { get; private set; }

    Transform m_target;
    bool m_active;
    float m_rotateSpeed = 3f;
    Vector3 dir;

    public void SetActive(bool active)
    {
        m_active = active;
    }

	public void SetTarget(Transform target)
	{
		m_target = target;
	}

	private void Update()
	{
		if (!m_active)
            return;

        UpdateRotation();
	}

	void UpdateRotation()
	{
		// The direction is measured from the player's position, not from this object, so the
		// object takes on the player-to-target heading.
		dir = m_target.position - PlayerCharacter.Instance.transform.position;

        TargetRotation = Quaternion.LookRotation(dir);
        // The lerp factor is smoothDeltaTime × 3. At about 0.016 s per frame, roughly 5% of the
        // remaining turn is covered each frame, which eases out as the object nears the target
        // rotation.
        transform.rotation = Quaternion.Lerp(transform.rotation, TargetRotation, Time.smoothDeltaTime * m_rotateSpeed);
	}
}
