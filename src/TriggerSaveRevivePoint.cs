/*
 * Whenever a Player-tagged collider enters this trigger, stores m_revivePoint as the player car's
 * revive point.
 */
using UnityEngine;

#pragma warning disable CS1591

public class TriggerSaveRevivePoint : MonoBehaviour
{
    public Transform m_revivePoint;

    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            SingletonBehaviour<PlayerCar>.Instance.SaveRevivePoint(m_revivePoint);
        }
    }
}
