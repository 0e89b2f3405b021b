using System;
using UnityEngine;

/// <summary>
/// Turns the pointer into game input. A press is OnDown at once; held still for a moment it becomes
/// OnDelayedDown, and its release is OnUp. A quick tap gives only OnUp. A drag past the threshold
/// before that moment is one OnSwipe instead, and its release reports nothing.
/// </summary>
public class UserInput : SingletonBehaviour<UserInput>
{
    #region Inspector

    // Seconds a still press waits before it counts as a press and not the start of a swipe.
    public float m_delayedDownTime = 0.15f;
    // Drag distance that makes a swipe, as a fraction of the screen height.
    public float m_swipeScreenFraction = 0.05f;

    #endregion Inspector

    public static Action OnDown;
    public static Action OnDelayedDown;
    public static Action OnUp;
    public static Action<Vector3> OnSwipe;

    bool m_inputEnabled = true;
    bool m_pressed;
    bool m_delayedDownSent;
    bool m_swiped;
    float m_pressTimer;
    Vector3 m_pressPosition;

    public void SetInputEnabled(bool enabled)
    {
        m_inputEnabled = enabled;
        m_pressed = false;
    }

    void Update()
    {
        // Nothing is reported while disabled or paused; a press then is forgotten.
        if (!m_inputEnabled || GameManager.Paused)
        {
            m_pressed = false;
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            m_pressed = true;
            m_delayedDownSent = false;
            m_swiped = false;
            m_pressTimer = 0.0f;
            m_pressPosition = Input.mousePosition;

            if (OnDown != null)
                OnDown();
        }

        if (!m_pressed)
            return;

        if (!m_delayedDownSent && !m_swiped)
        {
            Vector3 drag = Input.mousePosition - m_pressPosition;
            if (drag.magnitude >= Screen.height * m_swipeScreenFraction)
            {
                m_swiped = true;
                // Sent reversed: the player reverses it back (PlayerCharacter.OnSwipe) and dashes
                // along the drag.
                if (OnSwipe != null)
                    OnSwipe(-drag);
            }
            else if (m_pressTimer >= m_delayedDownTime && Input.GetMouseButton(0))
            {
                m_delayedDownSent = true;
                if (OnDelayedDown != null)
                    OnDelayedDown();
            }
            m_pressTimer += Time.unscaledDeltaTime;
        }

        if (Input.GetMouseButtonUp(0))
        {
            m_pressed = false;
            if (!m_swiped && OnUp != null)
                OnUp();
        }
    }
}
