/*
 * When the player enters this trigger, a car object is switched on and an animation plays. On
 * revive the car is hidden, the animation stops, and this object returns to where it stood when it
 * was last enabled.
 */
using UnityEngine;

public class CarKiller : MonoBehaviour
{
    public Animation m_carKillerAnim;
    public GameObject m_car;

    private Vector3 m_startPos;

    private void OnEnable()
    {
        GameManager.OnRevive += OnRevive;
        m_startPos = gameObject.transform.position;
    }

    private void OnDisable()
    {
        GameManager.OnRevive -= OnRevive;
    }

    void OnTriggerEnter (Collider coll)
    {
        if (coll.tag == "Player")
        {
            m_car.SetActive(true);
            m_carKillerAnim.Play();
        }
	}

    void OnRevive()
    {
        m_car.SetActive(false);
        gameObject.transform.position = m_startPos;
        m_carKillerAnim.Stop();
    }
}
