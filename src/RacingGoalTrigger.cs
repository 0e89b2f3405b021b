/*
 * Counts laps for cars passing a goal or midpoint trigger. A midpoint arms the car, and the goal
 * adds a lap only when the car is armed, then disarms it. Player crossings also add a lap in the
 * game manager.
 */
using UnityEngine;

public class RacingGoalTrigger : MonoBehaviour
{
    public Type m_type = Type.Goal;

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player" || col.tag == "AICar")
        {
            // The Car is looked for first in children, then in parents; colliders with neither are
            // ignored.
            Car car = col.gameObject.GetComponentInChildren<Car>();
            if (car == null)
            {
                car = col.gameObject.GetComponentInParent<Car>();
                if (car == null)
                {
                    return;
                }
            }

            // Crossing the goal again without passing the midpoint adds nothing, because the
            // midpoint flag is cleared on each counted lap.
            if (m_type == Type.Goal && car.MidpointAchieved)
            {
                car.AddLap();
                car.SetMidpoint(false);

                if(col.tag == "Player")
                {
                    GameManager.Instance.AddLap();
                }
            }
            else if (m_type == Type.Midpoint)
            {
                car.SetMidpoint(true);
            }
        }
    }

    public enum Type
    {
        Goal,
        Midpoint
    }
}
