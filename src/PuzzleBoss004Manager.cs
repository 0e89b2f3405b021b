using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A car boss driven by a NavMeshAgent that reacts to hits and death through the follower's
/// callbacks.
/// </summary>
public class PuzzleBoss004Manager : MonoBehaviour {

    public Car m_bossCar;
    private EnemyFollower m_enemyFollower;
    
    public Animation m_bossAnimator;
    public AnimationClip m_bossDeathClip;
    
    public Animation m_goalAnimator;
    public AnimationClip m_goalLowerClip;
    public VariateAnimationSpeed m_goalAnimVariator;
    public GameObject m_rope;
    public Animation m_shakeAnimator;

    public ParticleSystem m_getHitParticle;
    public AudioClipData m_getHitAudio;
    public ParticleSystem m_deathParticle;
    public AudioClipData m_deathAudio;
    public AudioClipData m_normalMusic;
    
    public TriggerEventSimple m_endTrigger;
    private UnityEngine.AI.NavMeshAgent m_agent;
    private float m_speed;
    private List<Collider> m_obstacles = new List<Collider>();

	// Use this for initialization
	void Start ()
    {
        m_agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        // The callbacks are assigned rather than added, so any handler set earlier on the follower
        // is replaced.
        m_bossCar.Initialize();

        m_enemyFollower = GetComponent<EnemyFollower>();
        m_enemyFollower.OnGetHit = OnGetHit;
        m_enemyFollower.OnDeath = OnDeath;
    }

    // Update is called once per frame
    void Update()
    {
        // Wheel spin and engine sound follow the agent's real speed, not a set speed.
        m_speed = m_agent.velocity.magnitude;
        m_bossCar.UpdateWheels(m_speed);
        m_bossCar.EngineAudio(m_speed);

#if UNITY_EDITOR
        // Editor shortcut for testing the boss's death.
        if (Input.GetKeyDown(KeyCode.Y))
        {
            OnDeath();
        }
#endif
    }

    /// <summary>
    /// The follower gets a fresh array copy on each add, so it only sees obstacles added through
    /// this method.
    /// </summary>
    public void AddObstacle(Collider col)
    {
        m_obstacles.Add(col);
        m_enemyFollower.m_obstacles = m_obstacles.ToArray();
    }

    void OnGetHit()
    {
        AudioManager.Instance.PlaySFX(m_getHitAudio);
        m_getHitParticle.Play();
    }

    void OnDeath()
    {
        AudioManager.Instance.PlaySFX(m_deathAudio);
        m_getHitParticle.Play();
        m_deathParticle.Play();
        m_bossAnimator.Play(m_bossDeathClip.name);
        // Hiding the car stops its wheel and engine visuals, while the death animation plays on
        // the boss itself.
        m_bossCar.gameObject.SetActive(false);
        m_shakeAnimator.Stop();

        AudioManager.Instance.PlayMusic(m_normalMusic);

        StartCoroutine(EndSequence());
        ReportMissionProgress();
    }

    /// <summary>
    /// The end trigger fires one second after death, and the goal starts lowering half a second
    /// after that.
    /// </summary>
    IEnumerator EndSequence()
    {
        yield return new WaitForSeconds(1.0f);
        m_endTrigger.Trigger();
        yield return new WaitForSeconds(0.5f);

        m_goalAnimVariator.SetSpeed(1f);
        m_goalAnimator.Play(m_goalLowerClip.name);

        yield return new WaitForSeconds(3.0f);
        m_rope.SetActive(false);
    }

    #region Missions

    private void ReportMissionProgress()
    {
        MissionManager.Instance.ReportProgress(new MissionDefinition(MissionType.Defeat, MissionSubType.Defeat_Boss), 1);
    }
    #endregion
}
