/*
 * Animates a catapult and launches its basket once. Each frame the side ropes are redrawn to their
 * attach points. When the weight drops more than 0.3 below a reference point, the basket plays its
 * load clip, the basket line grows to four points, and an arming coroutine swaps the collider
 * sets. After one more second the event collider turns on. A Player-tagged collider entering after
 * arming launches the basket one second later.
 */
using UnityEngine;
using System.Collections;

public class PuzzleCatapult : MonoBehaviour
{
    public LineRenderer lineRendererLeft;
    public LineRenderer lineRendererRight;
    public LineRenderer basketLineRenderer;

    public GameObject lineRendererAttachPointLeft;
    public GameObject lineRendererAttachPointRight;

    public GameObject catapultBasket;
    public GameObject distanceCalculatorPos;

    public GameObject edge;
    public GameObject edge2;
    public GameObject weight;

    public Animation basketAnimation;
    public AnimationClip basketLaunchClip;
    public AnimationClip basketLoadClip;

    public AudioClipData basketArm;
    public AudioClipData basketLaunch;

    public GameObject staticColliders1;
    public GameObject staticColliders2;

    private bool weightHasFallenDown = false;
    private bool isArmed = false;
    private bool hasLaunched = false;

    public Collider eventCollider;

    void Start()
    {
        
    }

    void Update()
    {
        // SetPosition takes local points, so the world attach positions are converted into each
        // renderer's space; index 0 stays as set on the renderer.
        lineRendererLeft.SetPosition(1, lineRendererLeft.transform.InverseTransformPoint(lineRendererAttachPointLeft.transform.position));
        lineRendererRight.SetPosition(1, lineRendererRight.transform.InverseTransformPoint(lineRendererAttachPointRight.transform.position));

        // This value is positive when the weight is below the reference point.
        float distance = distanceCalculatorPos.transform.position.y - weight.transform.position.y;

        if (distance > 0.3f)
        {
            // The flag latches, so the load clip, arming and point-count change happen once, even
            // if the weight later rises again.
            if (!weightHasFallenDown)
            {
                basketAnimation.Play(basketLoadClip.name);
                // The line runs through four points: its own index 0, the two edges, then the
                // weight. Before this, only index 1 is written.
                basketLineRenderer.positionCount = 4;
                weightHasFallenDown = true;
                StartCoroutine(Arming());
            }

            basketLineRenderer.SetPosition(1, basketLineRenderer.transform.InverseTransformPoint(edge.transform.position));
            basketLineRenderer.SetPosition(2, basketLineRenderer.transform.InverseTransformPoint(edge2.transform.position));
            basketLineRenderer.SetPosition(3, basketLineRenderer.transform.InverseTransformPoint(weight.transform.position));
        }
        else
            basketLineRenderer.SetPosition(1, basketLineRenderer.transform.InverseTransformPoint(weight.transform.position));
    }

    IEnumerator Arming()
    {
        staticColliders1.SetActive(false);
        staticColliders2.SetActive(true);
        AudioManager.Instance.PlaySFX(basketArm);

        yield return new WaitForSeconds(1);

        isArmed = true;
        eventCollider.enabled = true;
    }

    void OnTriggerEnter(Collider coll)
    {
        // hasLaunched is set right after the coroutine starts, so further entries during the
        // one-second delay do not start a second launch.
        if (!hasLaunched && isArmed && coll.gameObject.tag == "Player")
        {
            StartCoroutine(LaunchBasket());
            hasLaunched = true;
        }
    }

    IEnumerator LaunchBasket()
    {
        yield return new WaitForSeconds(1);

        AudioManager.Instance.PlaySFX(basketLaunch);
        basketAnimation.Play(basketLaunchClip.name);
        basketLineRenderer.enabled = false;
    }
}
