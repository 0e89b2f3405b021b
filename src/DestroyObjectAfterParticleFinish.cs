using UnityEngine;

/// <summary>
/// A gameobject that is the parent of a Particle System that will be destroyed when the particle effect is over
/// </summary>
[DisallowMultipleComponent]
[RequireComponent(typeof(ParticleSystem))]
public class DestroyObjectAfterParticleFinish : MonoBehaviour 
{
	private ParticleSystem ps;

	// Use this for initialization
	void Start () 
	{
		ps = GetComponent<ParticleSystem> ();
		ps.Play ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// A looping system never stops playing, so its object would never be destroyed.
		if (!ps.isPlaying) {
			Destroy (gameObject);
		}
	}
}
