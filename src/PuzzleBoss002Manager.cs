/*
 * Runs a boss fight decided by the boss AI's hit points. BossGetHit turns the trap and death
 * collider off and then either walks the boss back to its origin, after which the collider turns
 * on again, or runs the win sequence. m_trapIsActive, set through SetTrapActive, decides each
 * frame whether the cheese objects can be picked up. The win sequence stops the player and locks
 * input, runs the camera sequence, lowers the goal and plays the win music. It then reports
 * mission progress, hides the rope, detaches the goal and gives input back.
 */
using System.Collections;
using UnityEngine;

public class PuzzleBoss002Manager : MonoBehaviour
{

    [Header("Boss parameters")]
    public EnemyFollower m_bossAI;
    public Transform m_origin;
    /// <summary>
    /// Saved once in Start, so if m_origin moves later the boss still returns to where it started.
    /// </summary>
    Vector3 m_origPosition;
    Quaternion m_origRotation;
    public Transform m_animParent;
    bool m_trapIsActive;
    public Collider m_bossDeathCollider;

    [Header("Goal parameters")]
    public Animation m_goalAnimator;
    public VariateAnimationSpeed m_goalAnimVariator;
    public AnimationClip m_goalLowerDown;
    public GameObject m_goalGameObject;

    [Header("Misc")]
    public AudioClipData m_musicAfterWin;
    public CameraEventSequence m_endSequence;
    public GameObject m_rope;

    public CarriableObject[] m_cheeseObjects;

    void Start()
    {
        m_origPosition = m_origin.position;
        m_origRotation = m_origin.rotation;
    }

    public void BossGetHit()
    {
        m_bossAI.GetHit();
        m_bossAI.ResetTargetToOrigin();
        SetTrapActive(false);
        m_bossDeathCollider.enabled = false;

        // A value of 0 still sends the boss back, and only a negative hit point count ends the
        // fight.
        if (m_bossAI.m_hitpointData.CurrentHitpoint >= 0)
        {
            StartCoroutine(LerpBossToOrigin());
        }
        else // The boss is defeated -> Finish the game!
        {
            StartCoroutine(FinishSequence());
        }
    }

    public void SetTrapActive(bool active)
    {
        m_trapIsActive = active;
    }

    void Update()
    {
        // Cheese is pickable exactly while the trap is inactive, and this is checked again every
        // frame.
        for (int i = 0; i < m_cheeseObjects.Length; i++)
        {
            // Might be destroyed already
            if(m_cheeseObjects[i] != null)
            {
                m_cheeseObjects[i].SetPickable(!m_trapIsActive);
            }
        }
    }

    IEnumerator LerpBossToOrigin()
    {
        m_bossAI.SetSpeed(0);
        m_bossAI.ResetTargetToOrigin();

        // The boss stands still for two seconds before moving back.
        yield return new WaitForSeconds(2);

        float moveTime = 3.0f; // How long to lerp back  
        float timer = 0;

        var t = m_bossAI.transform;

        // The timer goes up by deltaTime over 3, so the return takes about three seconds. Each
        // step lerps from the current pose and closes a larger share of the gap.
        while (timer < 1.0f)
        {
            t.position = Vector3.Lerp(t.position, m_origPosition, timer);
            t.rotation = Quaternion.Lerp(t.rotation, m_origRotation, timer);

            // (0, 180, 0) is also the local rotation of the animation child while the body turns.
            var eulerTarget = new Vector3(0, 180, 0);
            m_animParent.localEulerAngles = Vector3.Lerp(m_animParent.localEulerAngles, eulerTarget, timer); //For animation rotation

            timer += Time.deltaTime / moveTime;
            yield return null;
        }

        // The boss can take damage again only after it has returned.
        m_bossDeathCollider.enabled = true;
    }

    IEnumerator FinishSequence()
    {
        SingletonBehaviour<PlayerCharacter>.Instance.StopForceMove();
        // Input stays off through the whole sequence and comes back only after the final
        // three-second wait.
        SingletonBehaviour<UserInput>.Instance.SetInputEnabled(false);

        yield return new WaitForSeconds(1);

        m_endSequence.Activate();

        yield return new WaitForSeconds(0.5f);

        m_goalAnimator.Play(m_goalLowerDown.name);
        m_goalAnimVariator.SetSpeed(1);

        m_bossDeathCollider.enabled = false;
        SingletonBehaviour<AudioManager>.Instance.PlayMusic(m_musicAfterWin);

        ReportMissionProgress();

        yield return new WaitForSeconds(3);

        // The rope is hidden and the goal detached from its parent at the same moment, at the end
        // of the sequence.
        m_rope.SetActive(false);
        m_goalGameObject.transform.parent = null;
        SingletonBehaviour<UserInput>.Instance.SetInputEnabled(true);
    }

    void ReportMissionProgress()
    {
        var missionDefinition = new MissionDefinition(MissionType.Defeat, MissionSubType.Defeat_Boss, 0, 1f);
        SingletonBehaviour<MissionManager>.Instance.ReportProgress(missionDefinition, 1);
    }
}
