/*
 * Drives a NavMesh enemy that either chases a target or walks back to its start point, reacts to
 * hits and death, and jumps to a saved point when the game revives. Start picks the target and
 * leaves the agent off. InitializeChase then turns the agent on, starts audio and animation and
 * launches the UpdatePath loop; it runs from Start or is called later by other code. Each frame
 * Update picks the destination and speed, and UpdatePath passes the destination to the agent every
 * 0.3 seconds. GetHit, called directly or through obstacle triggers, starts coroutines that pause
 * the chase for a while, or end it for good by clearing m_active and setting m_isDead.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[RequireComponent(typeof(NavMeshAgent))]
public class EnemyFollower : MonoBehaviour
{
    /// <summary>
    /// GetHitSequence and DieSequence raise these; each call is null-checked, so having no
    /// subscriber is fine.
    /// </summary>
    public System.Action OnGetHit, OnDeath;


    [Header("Initialization")]
    public bool m_initializeOnStart = true;

    public bool m_useRevive = true;

    [Tooltip("If not set, Target is Player")]
    public Transform m_chaseTarget = null;

    [Header("Chase Parameters")]
    public float m_speed = 1.0f;
    [Header("Distance Parameters")]
    public bool m_useDistanceChasing = true;

    public float m_chaseDistance = 5.0f;

    [Header("Speed Up Parameters")]
    public bool m_useSpeedUp = false;
    public float m_speedUpDistance = 10.0f;
    public float m_speedMultiplier = 2.0f;

    /// <summary>
    /// The base speed that SpeedUp multiplies and falls back to; only Start and SetNewSpeedValues
    /// change it.
    /// </summary>
    float m_origSpeed;

    [Header("Hitpoint Parameters (optional)")]
    public HitpointData m_hitpointData;
    public float m_delayOnHit = 2.0f;

    public bool m_destroyObstaclesOnCollect = false;
    public Collider[] m_obstacles;

    public GameObject[] m_disableObjectsOnDeath;


    [Header("Audio Parameters (optional)")]
    public AudioClipData m_idleAudio;
    public AudioClipData m_followerAudio;
   
    AudioSource m_idleAudioSource, m_followerAudioSource;

    [Header("Animation Parameters (optional)")]
    public Animation m_animParent;
    public AnimationClip m_clipIdle, m_clipFollow, m_clipGetHit, m_clipDie;

    [Header("Custom Events (optional)")]
    public EventTrigger.TriggerEvent m_customEventOnDeath;


    Transform m_moveTarget; //the transform that this follower will follow

    NavMeshAgent m_agent;

    Vector3 m_origPosition, m_destination;

    Vector3 m_revivePosition;
    Quaternion m_reviveRotation;

    float m_pathUpdateInterval = 0.3f;

    bool m_active = false;

    /// <summary>
    /// SaveRevivePosition refreshes the revive point only while the player is farther away than
    /// this many units.
    /// </summary>
    float m_minDistanceToPlayerToSaveRevivePoint = 15.0f;

    public bool IsMoving { get; private set; }
    public bool IsChasing { get; private set; }

    bool m_isDead;

    /// <summary>
    /// MoveCheck refreshes the follow or idle animation once per m_moveCheckInterval seconds rather
    /// than every frame.
    /// </summary>
    float m_moveCheckInterval = 0.1f, m_moveCheckTimer;


    void Start()
    {
        m_moveTarget = PlayerCharacter.Instance.transform;

        if (m_chaseTarget)
            m_moveTarget = m_chaseTarget;

        m_agent = GetComponent<NavMeshAgent>();
        // The agent stays off until InitializeChase runs, so with m_initializeOnStart false the
        // follower stands still until other code calls it.
        m_agent.enabled = false;

        // Chase and ResetTargetToOrigin send the follower back to this start position.
        m_origPosition = transform.position;

        m_destination = m_moveTarget.position;

        m_origSpeed = m_speed;

        if (m_initializeOnStart) 
            InitializeChase();
    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps a disabled or destroyed follower
        // from being moved by a revive.
        GameManager.OnRevive += OnRevive;
    }
    void OnDisable()
    {
        GameManager.OnRevive -= OnRevive;
    }
    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, m_chaseDistance);
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, m_speedUpDistance);
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position, m_minDistanceToPlayerToSaveRevivePoint);
    }

    //initialize the chase with the selected parameters
    public void InitializeChase()
    {
        // Needs Start to have run first, because it uses m_agent and m_moveTarget set there.
        m_agent.enabled = true;

        m_active = true;

        SetSpeed(m_speed);

        // Seeds the revive point with the pose at chase start, in case SaveRevivePosition never
        // finds the player far enough away.
        m_revivePosition = transform.position;
        m_reviveRotation = transform.rotation;

        if (m_idleAudio.IsValid)
            m_idleAudioSource = AudioManager.Instance.PlaySFX(m_idleAudio, transform, true);

        // The follow loop is created and stopped at once, so UpdateAudio has a source to Play when
        // movement starts; the null check stops a second call from making another.
        if (m_followerAudio.IsValid && m_followerAudioSource == null)
        {
            m_followerAudioSource = AudioManager.Instance.PlaySFX(m_followerAudio, transform, true);
            m_followerAudioSource.Stop();
        }

        CrossFadeAnimation(m_clipIdle);

        if(m_hitpointData)
        {
            m_hitpointData.Initialize();

            // Per-hitpoint speed replaces m_speed, and the base of SpeedUp, when the hitpoint data
            // asks for it.
            if (m_hitpointData.UseSpeedValues)
            {
                SetNewSpeedValues(m_hitpointData.GetCurrentHitpointData().Speed);
                SetSpeed(m_speed);
            }
        }

        m_destination = m_moveTarget.position;
        StartCoroutine(UpdatePath());

        IsChasing = true;
    }

    void Update()
    {
        // Clearing m_active or leaving the Ingame state switches the agent off, which halts the
        // follower where it stands.
        m_agent.enabled = m_active && GameManager.Instance.GameState == GameState.Ingame;

        // A velocity of 0.1 or more counts as moving; the audio and the animation choice both
        // follow this flag.
        IsMoving = m_agent.velocity.magnitude >= 0.1f;

        // A dead follower still updates the agent and IsMoving, but it no longer plays audio,
        // saves revive points, chases or animates.
        if (m_isDead)
            return;

        UpdateAudio();

        SaveRevivePosition();

        if (!m_active)
            return;

        Chase();
        SpeedUp();

        MoveCheck();
    }

    Coroutine m_externalTargetRoutine;

    /// <summary>
    /// Only one external routine runs at a time. It copies the target's position into m_destination
    /// every frame, and the target also becomes the distance reference for Chase and SpeedUp.
    /// </summary>
    public void SetTargetExternally(Transform target)
    {
        if (m_externalTargetRoutine != null)
            StopCoroutine(m_externalTargetRoutine);

        m_externalTargetRoutine = StartCoroutine(ExternalTarget(target));

        m_moveTarget = target;
    }

    public void ResetTargetToOrigin()
    {
        if (m_externalTargetRoutine != null)
            StopCoroutine(m_externalTargetRoutine);

        m_destination = m_origPosition;
    }

    IEnumerator ExternalTarget(Transform target)
    {
        while (true)
        {
            m_destination = target.position;
            yield return null;
        }
    }

    void SaveRevivePosition()
    {
        float dist = (PlayerCharacter.Instance.transform.position - transform.position).magnitude;

        // With the 15-unit threshold, a player 20 units away saves the current pose, while a
        // player 10 units away keeps the last saved one.
        if (dist > m_minDistanceToPlayerToSaveRevivePoint)
        {
            m_revivePosition = transform.position;
            m_reviveRotation = transform.rotation;
        }
    }

    void Chase()
    {
        if (!m_useDistanceChasing)
        {
            m_destination = m_moveTarget.position;
            return;
        }

        float dist = (m_moveTarget.position - transform.position).magnitude;

        // With m_chaseDistance 5, a target 7 units away sends the follower home and one 3 units
        // away is chased; the distance is a straight line, not the path length.
        if (dist > m_chaseDistance)
            m_destination = m_origPosition;
        else
            m_destination = m_moveTarget.position;
    }

    void SpeedUp()
    {
        if (!m_useSpeedUp)
            return;

        float dist = (m_moveTarget.position - transform.position).magnitude;

        // With base speed 1 and multiplier 2, a target beyond m_speedUpDistance gets speed 2 and a
        // nearer one gets 1. This runs every active frame, so it overrides other SetSpeed calls
        // while m_useSpeedUp is on.
        if (dist > m_speedUpDistance)
            SetSpeed(m_origSpeed * m_speedMultiplier);
        else
            SetSpeed(m_origSpeed);
    }

    void MoveCheck()
    {
        // The timer keeps counting while the follower is not chasing, so the first check after
        // chasing resumes fires at once.
        m_moveCheckTimer += Time.deltaTime;

        if (!IsChasing)
            return;

        if (m_moveCheckTimer >= m_moveCheckInterval)
        {
            m_moveCheckTimer = 0;

            if (IsMoving)
                CrossFadeAnimation(m_clipFollow);
            else if (m_clipIdle)
                CrossFadeAnimation(m_clipIdle);
            else if (m_animParent)
                m_animParent.Stop();
        }
    }

    void UpdateAudio()
    {
        if(IsMoving)
        {
            if (m_followerAudioSource && !m_followerAudioSource.isPlaying)
                m_followerAudioSource.Play();
            if (m_idleAudioSource)
                m_idleAudioSource.Stop();
        }
        else
        {
            if (m_idleAudioSource && !m_idleAudioSource.isPlaying)
                m_idleAudioSource.Play();
            if (m_followerAudioSource)
                m_followerAudioSource.Stop();
        }
    }

    void OnRevive()
    {
        if (!m_useRevive)
            return;

        // Only the transform moves; the agent's destination stays as it was.
        transform.position = m_revivePosition;
        transform.rotation = m_reviveRotation;
    }

    public void GetHit()
    {
        // A dead follower takes no more hits, so its death runs once.
        if (m_isDead)
            return;

        // Without hitpoint data, a single hit kills.
        if (!m_hitpointData)
        {
            StartCoroutine(DieSequence());
            return;
        }

        if (m_hitpointData.IsDead)
            return;

        m_hitpointData.GetHit();

        // Death comes only once the hitpoint count drops below zero; at exactly zero the follower
        // still gets the hit sequence.
        if (m_hitpointData.CurrentHitpoint < 0)
            StartCoroutine(DieSequence());
        else
            StartCoroutine(GetHitSequence());
    }

    void CrossFadeAnimation(AnimationClip anim)
    {
        // Null clips are skipped so optional clips can be left unset, but m_animParent must be set
        // whenever any clip is.
        if(anim)
            m_animParent.CrossFade(anim.name, 0.1f);
    }

    public void SetActive(bool active)
    {
        m_active = active;
    }

    /// <summary>
    /// Setting both the base and the current speed makes SpeedUp multiply the new value instead of
    /// the old one.
    /// </summary>
    void SetNewSpeedValues(float speed)
    {
        m_origSpeed = speed;
        m_speed = speed;
    }
    IEnumerator GetHitSequence()
    {
        IsChasing = false;
        // With m_active cleared, Update turns the agent off and skips Chase and SpeedUp for the
        // whole hit delay.
        m_active = false;

        SetSpeed(0);

        CrossFadeAnimation(m_clipGetHit);

        if (OnGetHit != null)
            OnGetHit();

        yield return new WaitForSeconds(m_delayOnHit);
        // A hit during the delay may have killed it; a dead follower stays still.
        if (m_isDead)
            yield break;

        // Per-hitpoint speed becomes the follower's speed and the base of SpeedUp.
        if (m_hitpointData.UseSpeedValues)
            SetNewSpeedValues(m_hitpointData.GetCurrentHitpointData().Speed);
        SetSpeed(m_speed);

        CrossFadeAnimation(m_clipIdle);

        IsChasing = true;
        m_active = true;
    }
    IEnumerator DieSequence()
    {
        IsChasing = false;

        m_active = false;
        // Setting m_isDead here is what blocks later GetHit calls and ends a running hit sequence
        // early.
        m_isDead = true;

        if (m_idleAudioSource)
            m_idleAudioSource.Stop();
        if (m_followerAudioSource)
            m_followerAudioSource.Stop();

        for (int i = 0; i < m_disableObjectsOnDeath.Length; i++)
            m_disableObjectsOnDeath[i].SetActive(false);

        SetSpeed(0);

        CrossFadeAnimation(m_clipDie);

        if (OnDeath != null)
            OnDeath();

        // The custom death event fires one second after OnDeath.
        yield return new WaitForSeconds(1.0f);

        if (m_customEventOnDeath != null)
        {   //"In order to have something useful as inputs for the event, I use PointerEventData here, but you can feel free to use the custom BaseEventData if you want.
            PointerEventData clicked = new PointerEventData(EventSystem.current);
            m_customEventOnDeath.Invoke(clicked); //which will call the functions attached after HERE
        }
    }

    void OnTriggerEnter(Collider col)
    {
        // Only colliders listed in m_obstacles count as hits. Disabling the collider stops the
        // same obstacle hitting twice, and the return ends the scan at the first match.
        for(int i = 0; i < m_obstacles.Length; i++)
        {
            if(m_obstacles[i] == col)
            {
                GetHit();
                col.enabled = false;

                if (m_destroyObstaclesOnCollect)
                    Destroy(m_obstacles[i].gameObject);

                return;
            }
        }
    }

    IEnumerator UpdatePath()
    {
        while (true)
        {
            // SetDestination needs an active, enabled agent, so the call is skipped while Update
            // has the agent switched off.
            if (m_agent.isActiveAndEnabled)
                m_agent.SetDestination(m_destination);

            yield return new WaitForSeconds(m_pathUpdateInterval);
        }
    }

    /// <summary>
    /// Writes straight to the agent, so GetSpeed reads back the live value, including any SpeedUp
    /// multiplier.
    /// </summary>
    public void SetSpeed(float speed)
    {
        m_agent.speed = speed;
    }

    public float GetSpeed()
    {
        return m_agent.speed;
    }
}
