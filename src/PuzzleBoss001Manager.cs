/*
 * Runs a boss fight in which a dropped weight sets off a hammer that has to land on the boss three
 * times. The weight trigger starts HammerSequence, which saves the boss's speed, stops it and
 * plays the hammer. The hammer animation's action event calls CheckBossDeath, and a boss within
 * m_hitAreaRadius is squished and sent through BossReset. BossReset either walks the boss back to
 * m_startPos, a little faster each time, or on the last hit runs FinishSequence. HammerSequence,
 * BossReset and the Z key all share m_hitsNeeded, m_bossHit and m_prevSpeed, so the hammer resets
 * only while hits remain and the boss resumes at its old speed only when it was missed.
 */
using System.Collections;
using UnityEngine;

public class PuzzleBoss001Manager : MonoBehaviour
{
    [Header("Hammer parameters:")]
    public Animation m_hammerAnimator;
    public AnimationClip m_hammerHitClip;
    public AnimationClip m_hammerRechargeClip;
    public TriggerEvent m_hammerTrigger;
    public GenericAnimationProxy m_hammerAnimProxy;
    public Transform m_hitAreaCenter;
    public float m_hitAreaRadius;

    [Header("Rope parameters:")]
    public LineRenderer m_ropeRenderer;
    public Transform m_ropeStartNode;
    public Transform m_ropeEndNode;

    [Header("Weight parameters:")]
    public OnCollisionProxy m_weightDropTrigger;
    public OnCollisionProxy m_weightCollision;
    public Rigidbody m_weightRigidbody;
    public Animation m_weightAnimator;

    //Boss parameters:
    public Transform m_startPos;
    public EnemyFollower m_bossAI;
    public EnemyBossController m_bossController;
    public GenericAnimationProxy m_startAnimProxy;
    [Header("Boss parameters:")]
    public float m_speedIncreaseOnHit = 0.1f;
    public GameObject[] m_showObjectsOnStartChase;
    public GameObject[] m_hideObjectsOnStartChase;
    public Collider m_bossDeathCollider;
    /// <summary>
    /// Each BossReset with a value above 1 takes off one. Traced from 3: the first hit leaves 2,
    /// the second leaves 1, and the third sees 1, sets it to 0 and starts FinishSequence.
    /// </summary>
    private int m_hitsNeeded = 3; // Number of hits before game is won. For now specified manually as the "hitpoints" of the boss
    /// <summary>
    /// Set when BossReset starts and cleared at the end of HammerSequence; it stops HammerSequence
    /// from restoring the speed that BossReset has already raised.
    /// </summary>
    bool m_bossHit;
    /// <summary>
    /// Captured at the start of every HammerSequence, so each raise builds on the last: with
    /// m_speedIncreaseOnHit 0.1, a speed of 1.0 becomes 1.1 after the first hit and 1.2 after the
    /// second.
    /// </summary>
    float m_prevSpeed;

    [Header("Goal parameters:")]
    public Animation m_goalAnimator;
    public VariateAnimationSpeed m_goalAnimVariator;
    public AnimationClip m_goalLowerDown;
    public GameObject m_goalGameObject;

    [Header("Misc:")]
    public AudioClipData m_musicAfterWin;
    public Collider[] m_collidersToEnableAfterWin;

    void Start()
    {
        // These colliders stay off until FinishSequence turns them back on.
        for (int i = 0; i < m_collidersToEnableAfterWin.Length; i++)
        {
            m_collidersToEnableAfterWin[i].enabled = false;
        }
    }

    void OnEnable()
    {
        // Subscribed here and removed in OnDisable, so disabling and enabling again does not add a
        // second handler.
        m_weightDropTrigger.OnTrigger += StartHammerSequence;
        m_weightCollision.OnCollision += OnPlayerHitWeight;
        m_startAnimProxy.OnAction01 += StartChase;
        m_hammerAnimProxy.OnAction01 += CheckBossDeath;
    }

    void OnDisable()
    {
        m_weightDropTrigger.OnTrigger -= StartHammerSequence;
        m_weightCollision.OnCollision -= OnPlayerHitWeight;
        m_startAnimProxy.OnAction01 -= StartChase;
        m_hammerAnimProxy.OnAction01 -= CheckBossDeath;
    }

	void OnDrawGizmos()
	{
        Gizmos.color = Color.red;
        // Draws the radius that CheckBossDeath tests, so the hit area can be lined up in the scene
        // view.
        Gizmos.DrawWireSphere(m_hitAreaCenter.position, m_hitAreaRadius);
	}

    void Update()
    {
        SetRopePoints();

        // BossReset also counts down m_hitsNeeded, so each press uses up one hit, just like a real
        // squish.
        if (Input.GetKeyDown(KeyCode.Z)) // Reset boss
        {
            m_bossAI.gameObject.SetActive(true);
            StartCoroutine(BossReset());
        }
    }

    public void StartChase()
    {
        for (int i = 0; i < m_showObjectsOnStartChase.Length; i++)
        {
            m_showObjectsOnStartChase[i].SetActive(true);
        }

        for (int i = 0; i < m_hideObjectsOnStartChase.Length; i++)
        {
            m_hideObjectsOnStartChase[i].SetActive(false);
        }

        m_bossController.Walk();
    }

    void SetRopePoints()
    {
        // Only the first and last rope points follow the nodes, and any points in between keep
        // their values from the LineRenderer.
        m_ropeRenderer.SetPosition(0, m_ropeStartNode.position);

        int lastPos = m_ropeRenderer.positionCount - 1;
        m_ropeRenderer.SetPosition(lastPos, m_ropeEndNode.position);
    }

    void OnPlayerHitWeight(Collision col)
    {
        // A fixed impulse of 70 along world +X, whatever direction the collision came from.
        m_weightRigidbody.AddForce(Vector3.right * 70, ForceMode.Impulse);
    }

    void StartHammerSequence(Collider col)
    {
        StartCoroutine(HammerSequence());
    }

    void CheckBossDeath()
    {
        // The distance is measured from the boss controller's transform, not from the boss AI's
        // transform.
        if ((m_bossController.transform.position - m_hitAreaCenter.position).magnitude <= m_hitAreaRadius)
        {
            m_bossController.Squish();
            StartCoroutine(BossReset());
            m_bossAI.GetHit();
        }
    }

    /// <summary>
    /// This runs for every hit that counts and for the Z key, and the boss stays where it is for
    /// one second first.
    /// </summary>
    IEnumerator BossReset()
    {
        m_bossHit = true;
        yield return new WaitForSeconds(1);

        float lerpTime = 1; // How long to lerp back  
        float timer = 0;

        if(m_hitsNeeded <= 1)
        {
            m_hitsNeeded = 0;
            StartCoroutine(FinishSequence());
        }
        else
        {
            while (timer <= 1)
            {
                // Lerps from the current position each frame, so each step closes a larger share
                // of what is left. The timer goes up by deltaTime over one second, and the boss
                // ends at or very close to m_startPos.
                var bossPos = Vector3.Lerp(m_bossAI.transform.position, m_startPos.position, timer);
                m_bossAI.transform.position = bossPos;
                timer += Time.deltaTime / lerpTime;
                yield return null;
            }

            m_hitsNeeded--;
            m_bossController.Walk();
            // This speed is kept until the next hammer drop, which saves it as m_prevSpeed.
            m_bossAI.SetSpeed(m_prevSpeed + m_speedIncreaseOnHit);
        }
    }

    IEnumerator FinishSequence()
    {
        m_goalAnimator.CrossFade(m_goalLowerDown.name, 0.5f);
        m_goalAnimVariator.SetSpeed(1);

        for (int i = 0; i < m_collidersToEnableAfterWin.Length; i++)
        {
            m_collidersToEnableAfterWin[i].enabled = true;
        }
        // Turned off so the defeated boss can no longer kill the player.
        m_bossDeathCollider.enabled = false;

        SingletonBehaviour<AudioManager>.Instance.PlayMusic(m_musicAfterWin);

        ReportMissionProgress();

        yield return new WaitForSeconds(2);

        // After two seconds the goal is detached from its parent, so it no longer follows that
        // parent's transform.
        m_goalGameObject.transform.parent = null;
    }

    void FinishLevel()
    {
        SingletonBehaviour<GameManager>.Instance.OnLevelCompleted();
    }

    void ReportMissionProgress()
    {
        var missionDefinition = new MissionDefinition(MissionType.Defeat, MissionSubType.Defeat_Boss, 0, 1f);
        SingletonBehaviour<MissionManager>.Instance.ReportProgress(missionDefinition, 1);
    }

    IEnumerator HammerSequence()
    {
        m_prevSpeed = m_bossAI.GetSpeed();

        m_bossAI.SetSpeed(0);
        m_bossController.Shake();
        m_hammerAnimator.Play(m_hammerHitClip.name);
        m_hammerTrigger.Trigger();

        yield return new WaitForSeconds(3);
        // On a win m_hitsNeeded is 0 here, so the weight and hammer are not reset and the sequence
        // stops after the first wait.
        if (m_hitsNeeded > 0)
        {
            // The weight is kinematic while its reset animation plays, so physics does not fight
            // the animation, and it is dynamic again three seconds later.
            m_weightRigidbody.isKinematic = true;
            m_weightAnimator.Play();
            m_hammerAnimator.Play(m_hammerRechargeClip.name);

            if (!m_bossHit)
            {
                m_bossController.Walk();
                m_bossAI.SetSpeed(m_prevSpeed);
            }

            yield return new WaitForSeconds(3);
            m_weightRigidbody.isKinematic = false;

            m_bossHit = false;
        }
    }
}
