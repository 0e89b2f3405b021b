/*
 * Starts the GameObject's default Animation clip part-way through its length: with a 2 s clip and
 * m_offset 0.25, state.time becomes 0.5 s.
 */
using System;
using UnityEngine;

public class SetAnimationStartTime : MonoBehaviour
{
    [Range(0.0f, 1.0f)]
    public float m_offset;

    private Animation m_anim;

    // Use this for initialization
    void Start ()
    {
        m_anim = GetComponent<Animation>();

        AnimationState state = m_anim[m_anim.clip.name];
        state.time = state.length * m_offset;
	}
}
