/*
 * Moves a boss back and forth between two set positions while it chases, fires a projectile at the
 * player on each move, and runs the win sequence. Start creates a dummy transform, and the
 * follower AI is pointed at that dummy, which SetBossTargetPerIndex moves to the chosen position.
 * Initialize starts the movement coroutine and should come after Start, because the coroutine
 * moves the dummy. Finish lowers the goal, switches the music, reports mission progress and blocks
 * input for three seconds.
 */
using UnityEngine;
using System.Collections;

public class PuzzleBoss003Manager : MonoBehaviour
{
    /// <summary>
    /// Only indexes 0 and 1 are ever used, because the index is kept modulo 2, so at least two
    /// entries are needed.
    /// </summary>
    public Transform[] m_bossPositions;
    private GameObject m_positionDummy;

    public EnemyFollower m_bossAI;
    public Collider m_bossDeathCollider;
    public GameObject m_bossDeathTrigger;
    public ProjectileSpawner m_projectileSpawner;

    [Header("Other:")]
    public Animation m_goalAnimator;
    public VariateAnimationSpeed m_goalAnimVariator;
    public AnimationClip m_goalLowerDown;
    public GameObject m_goalGameObject;
    public GameObject m_rope;

    public AudioClipData m_musicAfterWin;

    [Header("Boss parameters:")]
    public float m_positionChangeInterval = 10f;
    /// <summary>
    /// Starts at 1, so the dummy begins at position 0 but the first target after the opening delay
    /// is position 1.
    /// </summary>
    private int m_currentPositionIndex = 1;

    // Use this for initialization
    void Start ()
    {
        m_positionDummy = new GameObject("BossPositionDummy");
        m_positionDummy.transform.position = m_bossPositions[0].transform.position;
	}

    public void Initialize()
    {
        StartCoroutine(MovementSequence());
    }

    IEnumerator MovementSequence()
    {
        yield return new WaitForSeconds(3f);

        SetBossTargetPerIndex(m_currentPositionIndex);

        float timer = 0;
        while (true)
        {
            // While the boss is not chasing, the death trigger stays off and the timer does not
            // advance.
            if(!m_bossAI.IsChasing)
            {
                m_bossDeathTrigger.SetActive(false);
                yield return null;
                continue;
            }

            m_bossDeathTrigger.SetActive(true);


            if(timer < m_positionChangeInterval)
            {
                // The timer only counts while the boss stands still and the game is in play, so
                // moving or paused time does not count toward the interval.
                if (m_bossAI.IsMoving || GameManager.Instance.GameState != GameState.Ingame)
                {
                    yield return null;
                    continue;
                }
                
                timer += Time.deltaTime;
                yield return null;
            }
            else
            {
                // Toggles the index between 0 and 1: 1 becomes 2 and then 0, and 0 becomes 1.
                m_currentPositionIndex++;
                m_currentPositionIndex %= 2;
                SetBossTargetPerIndex(m_currentPositionIndex);
                m_projectileSpawner.ShootWithForce(CalculateProjectileForce());

                timer = 0;
                // After the reset, a two-second wait comes before counting resumes, so with the
                // default 10 s interval a move happens at most every 12 s of standing time.
                yield return new WaitForSeconds(2);
            }
        }
    }

    public void GetHit()
    {
        m_bossAI.GetHit();
    }

    #region Missions

    public void Finish()
    {
        StartCoroutine(FinishSequence());
    }

    IEnumerator FinishSequence()
    {
        // Input stays off for the three seconds of the sequence and is turned back on at its end.
        PlayerCharacter.Instance.StopForceMove();
        UserInput.Instance.SetInputEnabled(false);
        m_goalAnimator.Play(m_goalLowerDown.name);
        m_goalAnimVariator.SetSpeed(1f);

        AudioManager.Instance.PlayMusic(m_musicAfterWin);

        ReportMissionProgress();

        yield return new WaitForSeconds(3.0f);
        m_rope.SetActive(false);
        // Setting the parent to null keeps the goal's world position, so it stays where it is
        // instead of following its former parent.
        m_goalGameObject.transform.parent = null;

        UserInput.Instance.SetInputEnabled(true);
    }

    private void ReportMissionProgress()
    {
        MissionManager.Instance.ReportProgress(new MissionDefinition(MissionType.Defeat, MissionSubType.Defeat_Boss), 1);
    }

    #endregion
   
    /// <summary>
    /// Builds a force aimed horizontally at the player, scaled by distance, with the vertical part
    /// flipped upward and enlarged. For a distance of 10 and a player-to-node direction of (0.8,
    /// 0.6, 0), forceLvl is 9.4, y becomes -1.128, and the result is (-7.52, 10.6, 0). The vector
    /// is not normalized again after y is changed.
    /// </summary>
    private Vector3 CalculateProjectileForce()
    {
        float dist = (PlayerCharacter.Instance.transform.position - m_projectileSpawner.m_projectileSpawnNode.position).magnitude;
        Vector3 directionForHero = (m_projectileSpawner.m_projectileSpawnNode.position - PlayerCharacter.Instance.transform.position).normalized;
        float strength = 0.94f;
        float forceLvl = dist * strength;

        directionForHero.y = -(directionForHero.y * strength * 2.0f);

        return -directionForHero * forceLvl;
    }

    /// <summary>
    /// The AI always gets the same dummy transform; only its position changes.
    /// </summary>
    void SetBossTargetPerIndex(int index)
    {
        m_positionDummy.transform.position = m_bossPositions[index].transform.position;

        m_bossAI.SetTargetExternally(m_positionDummy.transform);
    }

}
