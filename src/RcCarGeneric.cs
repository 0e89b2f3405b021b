/*
 * Plays the RC car's start sound at the car's transform whenever the animation proxy raises its
 * first action event, listening only while enabled.
 */
using UnityEngine;

public class RcCarGeneric : MonoBehaviour {

	public GenericAnimationProxy m_animProxy;
	public AudioClipData rcSoundBeginMove;	
	public GameObject rcCar;
	
	void OnEnable() 
	{
		m_animProxy.OnAction01 += RCSound;
	}
	void OnDisable() 
	{
		m_animProxy.OnAction01 -= RCSound;
	}
	
	void RCSound()
	{
		SingletonBehaviour<AudioManager>.Instance.PlaySFX(rcSoundBeginMove, rcCar.transform, false);
	}	
}
