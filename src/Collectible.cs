/*
 * A pickup triggered by a collider tagged "Player". On collection it plays a detached particle and
 * a random sound, hides itself and applies its effect: a sugar cube adds one SC and updates the
 * in-game UI, and a snail halves the player's rotation speed. On Start it asks MissionManager
 * whether to place a Collect mission star above it. Its first collection reports one unit of
 * Collect progress for its subtype.
 */
using UnityEngine;

public class Collectible : MonoBehaviour
{
    public enum Type
    {
        SugarCube,
        Snail
    }

    public Type m_type;
    public ParticleSystem m_collectParticle;
    public AudioClipDataList m_collectAudioClips;

    public MissionSubType m_missionObjectType;

    public Transform m_missionStarParent;
    GameObject m_missionStar;
    public float m_missionStarOffset = 3;
    
    bool m_activated;

    void Start()
    {
        Initialize();
    }

    void Initialize()
    {
        if (MissionManager.Instance.IsValidForMissionStar(MissionType.Collect, m_missionObjectType))
        {
            CreateMissionStar();
        }
    }

    void CreateMissionStar()
    {
        m_missionStar = MissionManager.Instance.CreateMissionStar(MissionType.Collect, m_missionObjectType);
        // The star is placed m_missionStarOffset above the pickup: a pickup at y = 2 with an
        // offset of 3 puts the star at y = 5.
        m_missionStar.transform.position = transform.position;
        Vector3 pos = m_missionStar.transform.position;
        pos.y += m_missionStarOffset;
        m_missionStar.transform.position = pos;
        // When no parent is assigned, the field takes the pickup's parent but the star is left
        // unparented; only an assigned parent is applied to it.
        if (m_missionStarParent == null)
        {
            m_missionStarParent = transform.parent;
        }
        else
        {
            m_missionStar.transform.parent = m_missionStarParent;
        }
    }
    
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            Collect();
        }
    }

    void Collect()
    {
        m_collectParticle.Play();
        // Detaching the particle lets it keep playing after this object is deactivated, and the
        // added component removes it once it finishes.
        m_collectParticle.transform.parent = null;
        m_collectParticle.gameObject.AddComponent<DestroyObjectAfterParticleFinish>();
        AudioManager.Instance.PlaySFX(m_collectAudioClips.GetRandomClipSet());

        gameObject.SetActive(false);
        if (m_type == Type.SugarCube)
        {
            ResourceManager.AddSC(1);
            IngameUIManager.Instance.CollectSC();
        }
        else if (m_type == Type.Snail)
        {
            float speed = PlayerCharacter.Instance.RotationSpeed;
            // Each snail halves the current speed, so two snails leave a quarter of the original.
            PlayerCharacter.Instance.SetRotationSpeed(speed * 0.5f);
        }

        // m_activated limits mission progress to one report per instance, even if the pickup is
        // collected again after being reactivated.
        if (!m_activated)
        {
            ReportMissionProgress();
        }
    }

    void ReportMissionProgress()
    {
        MissionManager.Instance.ReportProgress(new MissionDefinition(MissionType.Collect, m_missionObjectType), 1);
        m_activated = true;
    }
}
