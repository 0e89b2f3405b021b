/*
 * Moves a chaser along a spline with a SplineFollower. InitializeFollow starts automatic following
 * and a looping chase sound, and Update sets the speed every frame: zero at level end, and 10 when
 * the player is more than 16 units away. Reaching the spline end calls Die unless stayAliveAtEnd
 * is set. Collecting collectableItemMaxAmount items calls Explode. Both Die and Explode report one
 * Defeat progress. StopMovement and ContinueMovement pause and resume the follower, the death
 * collider and the animation.
 */
using Dreamteck.Splines;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChaserGeneric : MonoBehaviour 
{
	private SplineFollower splineFollower;

	public float followSpeed;
	public AudioClipData chaserFollowAudio;
	private AudioSource chaserFollowAudioSource;

    public AudioClipData chaserCrashAudio;
	private AudioSource chaserAudioSource;

	private Rigidbody chaserRigid;

    public TriggerEvent crashTriggerEvent;

	public int collectableItemMaxAmount;
	public int collectableItemAmount;

	public bool stayAliveAtEnd;

	public GameObject chaserEyes;
	public GameObject chaserDestroyedEyes;

    public Collider chaserDeathCollider;
    public ParticleSystem[] explosionParticles;
    public AudioClipData explosionAudioClip;

    public GameObject[] ObjectsTohideOnExplosion;

    public MissionSubType m_missionDefeatType;

    public AnimationClip defaultFollowAnim;
    public AnimationClip stopMovementAnim;
    public Animation chaserAnimation;

    void OnEnable()
    {
        splineFollower = GetComponent<SplineFollower>();
        // OnEnable caches the follower and subscribes to events; OnDisable unsubscribes, so a
        // revive only moves an enabled chaser.
        splineFollower.onEndReached += OnEndReached;

        GameManager.OnRevive += OnRevive;
    }

    void OnDisable()
    {
        splineFollower.onEndReached -= OnEndReached;

        GameManager.OnRevive -= OnRevive;
    }

	/// <summary>
	/// Needs OnEnable to have run already, since it uses splineFollower; it also caches the
	/// Rigidbody that Die relies on.
	/// </summary>
	public void InitializeFollow()
	{
		chaserAudioSource = GetComponent<AudioSource>();
		chaserRigid = GetComponent<Rigidbody>();

		splineFollower.autoFollow = true;
		splineFollower.followSpeed = followSpeed;

		chaserAudioSource = AudioManager.Instance.PlaySFX(chaserFollowAudio, gameObject.transform, true);
	}

    void Update()
    {
        if(GameManager.Instance.GameState == GameState.LevelEnd)
        {
            splineFollower.followSpeed = 0;
        }
        else
        {
            splineFollower.followSpeed = followSpeed;

            // Catch-up rule: at a distance of 20 the chaser moves at 10 whatever followSpeed is;
            // at 16 or less it uses followSpeed.
            float _distance = Vector3.Distance(PlayerCharacter.Instance.transform.position, gameObject.transform.position);
            if (_distance > 16)
            {
                splineFollower.followSpeed = 10;
            }
            else
            {
                splineFollower.followSpeed = followSpeed;
            }
        }
    }

    void OnRevive()
    {
        // Called through GameManager.OnRevive and places the follower at a result percent of -0.1.
        splineFollower.SetResultPercent(-0.1f);
    }

    /// <summary>
    /// Event to listen Spline End
    /// </summary>
	void OnEndReached()
    {
		if (!stayAliveAtEnd)
			Die();
	}

    /// <summary>
    /// Method to kill the chaser.
    /// </summary>
	void Die()
    {
		// Removing the follower and clearing isKinematic hand the chaser's motion over to its
		// Rigidbody's physics.
		Destroy(splineFollower);

		chaserRigid.isKinematic = false;

		// The looping chase source is reused for the crash: looping is turned off and the crash
		// clip is played once.
		chaserAudioSource.Stop();
		chaserAudioSource.loop = false;
		chaserAudioSource.clip = chaserCrashAudio.Clip;
		chaserAudioSource.Play();

		crashTriggerEvent.Trigger();

        MissionManager.Instance.ReportProgress(new MissionDefinition(MissionType.Defeat, m_missionDefeatType), 1);
    }

    /// <summary>
    /// Will be called whenever the Player
    /// catches a cake. If all mini cakes are collected,
    /// explode the chaser
    /// </summary>
	public void CollectItem()
	{
		// With collectableItemMaxAmount set to 3, the third call reaches the limit and explodes
		// the chaser.
		collectableItemAmount++;
        if (collectableItemAmount >= collectableItemMaxAmount)
        {
            Explode();
        }
    }

    void Explode()
    {
        // Unlike Die, Explode keeps the follower component and only stops automatic following.
        splineFollower.autoFollow = false;
        chaserAnimation.Stop();

        foreach (ParticleSystem _particleSystem in explosionParticles)
        {
            _particleSystem.Play();
        }

        AudioManager.Instance.PlaySFX(explosionAudioClip, gameObject.transform.position);

        chaserDeathCollider.enabled = false;

        foreach(GameObject _gameObject in ObjectsTohideOnExplosion)
        {
            _gameObject.SetActive(false);
        }

        chaserAudioSource.Stop();
        AudioManager.Instance.PlaySFX(explosionAudioClip, gameObject.transform.position);

        MissionManager.Instance.ReportProgress(new MissionDefinition(MissionType.Defeat, m_missionDefeatType), 1);
    }

    public void StopMovement()
    {
        // The death collider is off while the chaser is stopped and is turned back on in
        // ContinueMovement.
        chaserDeathCollider.enabled = false;
        splineFollower.autoFollow = false;
        chaserAnimation.clip = stopMovementAnim;
        chaserAnimation.Play();
    }

    public void ContinueMovement()
    {
        chaserDeathCollider.enabled = true;
        splineFollower.autoFollow = true;
        chaserAnimation.clip = defaultFollowAnim;
        chaserAnimation.Play();
    }
}
