using UnityEngine;

/// <summary>
/// Sets the playback speed of every clip of its Animation.
/// </summary>
public class VariateAnimationSpeed : MonoBehaviour
{
    public Animation m_animation;

    public void SetSpeed(float speed)
    {
        foreach (AnimationState state in m_animation)
        {
            state.speed = speed;
        }
    }
}
