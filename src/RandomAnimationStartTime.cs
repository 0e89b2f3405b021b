using UnityEngine;

// This is needed if many animations are running at the same time and the 
// game should not freeze at the same time repetitively
[RequireComponent(typeof(Animation))]
public class RandomAnimationStartTime : MonoBehaviour {
	Animation m_anim;
	void Start () {
		m_anim = GetComponent<Animation>();
		// Starts the default clip at a random point in its length. Requires a clip to be assigned.
		AnimationState s = m_anim[m_anim.clip.name];
		s.time = Random.Range(0f, s.length);
	}
}
