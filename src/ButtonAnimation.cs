/*
 * Registers a press clip and a release clip on an Animation component and plays them by name on
 * pointer down and pointer up.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonAnimation : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

	public Animation m_animator;
	public AnimationClip m_downClip;
	public AnimationClip m_upClip;

	void Start()
	{
		SetClips(m_animator, m_downClip, m_upClip);
	}

	/// <summary>
	/// Clips are added under their own names, which Play then uses, so the two clips must have
	/// different names. Start requires the animator and both clips to be assigned.
	/// </summary>
	public void SetClips(Animation animator, AnimationClip down, AnimationClip up)
	{
		m_animator = animator;
		m_animator.AddClip(down, down.name);
		m_animator.AddClip(up, up.name);
		m_downClip = down;
		m_upClip = up;
	}

	public void OnPointerDown(PointerEventData data)
	{
		m_animator.Play(m_downClip.name);
	}

	public void OnPointerUp(PointerEventData data)
	{
		m_animator.Play(m_upClip.name);
	}

}
