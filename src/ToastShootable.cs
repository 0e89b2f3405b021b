/*
 * Handles a fired toast projectile's first collision. It drops the deadly component, lets the body
 * fall freely under gravity with drag, plays a hit sound, and destroys the toast three seconds
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ToastShootable : MonoBehaviour
{
    public Rigidbody toastShootableRigid;
    public DeathObject deathScript;
    public AudioClipData toastHit;
    bool hasCollided;

    void OnCollisionEnter(Collision coll)
    {
        // The flag limits all of this to the first collision, so later bounces neither replay the
        // sound nor start more destroy timers.
        if (!hasCollided)
        {
            if (coll.gameObject.tag != "Player")
            {
                Destroy(deathScript);
            }
            toastShootableRigid.useGravity = true;
            toastShootableRigid.drag = 1;
            // Removing all constraints lets the toast tumble instead of keeping its frozen axes.
            toastShootableRigid.constraints = RigidbodyConstraints.None;
            SingletonBehaviour<AudioManager>.Instance.PlaySFX(toastHit, transform.position);
            StartCoroutine(DestroyObject());
            hasCollided = true;
            Destroy(deathScript);
        }
    }

    IEnumerator DestroyObject(){
        // The toast stays in the scene for 3 s after the first hit before it is removed.
        yield return new WaitForSeconds(3f);
        Destroy(gameObject);
    }
}
