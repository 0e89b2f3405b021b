/*
 * Revives the player car when a Player-tagged collider enters this trigger.
 */
using UnityEngine;

public class RacingDeathTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider col)
    {
        if(col.tag == "Player")
        {
            PlayerCar.Instance.Revive();
        }
    }
}
