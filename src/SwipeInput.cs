/*
 * Turns mouse or primary-touch drags into swipe events in four directions. Update watches for
 * press and release edges. On press it records the start position and starts a coroutine. The
 * coroutine checks the drag each frame and raises OnSwipe for the dominant axis. Releasing the
 * button stops the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SwipeInput : SingletonBehaviour<SwipeInput>
{
    /// <summary>
    /// A static event, so listeners subscribe without a reference to the singleton.
    /// </summary>
    public static System.Action<Direction> OnSwipe;

    private Vector2 m_lastPos;
    private Coroutine m_swipeRoutine;

    private bool wasDown;

    void Update()
    {
        bool _isDown = Input.GetMouseButton(0);

        // On the frame the button goes down, the start point is recorded and any earlier check
        // routine is replaced.
        if (!wasDown && _isDown)
        {
            m_lastPos = Input.mousePosition;
            StopRoutine(m_swipeRoutine);
            m_swipeRoutine = StartCoroutine(CheckForSwipe());
        }

        if (wasDown && !_isDown)
            StopRoutine(m_swipeRoutine);

        wasDown = _isDown;
    }

    void StopRoutine(Coroutine routine)
    {
        if (routine != null)
            StopCoroutine(routine);
    }

    IEnumerator CheckForSwipe()
    {
        while (true)
        {
            // With no subscribers the drag is not evaluated at all.
            if (OnSwipe != null)
            {
                Vector2 distance = (Vector2)Input.mousePosition - m_lastPos;

                // m_lastPos is not updated inside the loop. Once the drag passes 10 pixels from
                // the press point, the event is raised again on every frame while the button stays
                // down.
                if (((Vector2)Input.mousePosition - m_lastPos).magnitude > 10f)
                {
                    // The larger axis picks the direction. Ties go to the vertical branch, so a
                    // drag of (20, -20) reports Down.
                    if (Mathf.Abs(distance.x) > Mathf.Abs(distance.y))
                    {
                        if (distance.x > 0)
                            OnSwipe(Direction.Right);
                        else
                            OnSwipe(Direction.Left);
                    }
                    else
                    {
                        if (distance.y > 0)
                            OnSwipe(Direction.Up);
                        else
                            OnSwipe(Direction.Down);
                    }
                }
            }

            yield return null;
        }
    }

    public enum Direction
    {
        Up,
        Down,
        Right,
        Left
    }
}
