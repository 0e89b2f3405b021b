/*
 * Awards points once when the player runs into a racing prop, then either knocks it away with an
 * impulse or blows it up. Start prepares the part its type needs: a Rigidbody reference, or a
 * child explosion instance. Both OnCollisionEnter and OnTriggerEnter call Trigger. Trigger plays a
 * throttled collision sound for any contact. Only on the first player contact does it hide linked
 * objects, add points, fire the inspector events and run Hit or Break. Update advances the
 * unscaled audio timer that PlayRandomAudioClip reads and resets.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class RacingScoreObject : MonoBehaviour
{
    /// <summary>
    /// Physics props are pushed away from the player and destroyed five seconds later; Destroy
    /// props play their explosion and are deactivated at once.
    /// </summary>
    public enum Type
    {
        Physics,
        Destroy
    }

    public System.Action OnDestroy;

    public Type m_type;
    public int m_points;

    /// <summary>
    /// Minimum real seconds between two collision sounds from this prop.
    /// </summary>
    float m_minDelayBetweenAudioClips = 0.5f;

    // Audioclets
    public AudioClipData m_scoreAudio;


    // Both types
    // Should be deactivated on hit. 
    // E.g. Parent must not block player way to piggyback.
    public GameObject[] m_objectsToHideOnCollision;

    // Is played if player hits this object.
    public AudioClipDataList m_collisionAudio;

    Rigidbody m_rb;
    private float m_audioTimer;

    // Physics type
    [Header("Only used for Type Physics")]
    public float m_impactMultiplier = 1f;
    float m_destroyAfterSeconds = 5f;

    // Destroy type
    [Header("Only used for Type Destroy")]
    public ExplosionEffect m_explosionEffectPrefab;
    ExplosionEffect m_explosionEffect;

    // Events (don't override OnTriggerEnter)
    [Header("Custom Events (optional)")]
    public UnityEngine.EventSystems.EventTrigger.TriggerEvent m_customEvents;

    /// <summary>
    /// Set on the first player contact; later contacts may still play the collision sound but add
    /// no points and repeat nothing.
    /// </summary>
    bool m_activated = false;

    void Start()
    {
        // Starting at infinity lets the very first collision play its sound without waiting out
        // the delay.
        m_audioTimer = Mathf.Infinity;

        if (m_type == Type.Destroy)
        {
            InitializeDestroy();
        }
        else if (m_type == Type.Physics)
        {
            InitializePhysics();
        }
    }

    void InitializeDestroy()
    {
        // The Destroy type needs m_explosionEffectPrefab; the instance is placed at this prop and
        // parented to it so it follows the prop until used.
        GameObject go = Instantiate(m_explosionEffectPrefab.gameObject, transform.position, Quaternion.identity);
        go.transform.parent = gameObject.transform;

        m_explosionEffect = go.GetComponent<ExplosionEffect>();
    }

    void InitializePhysics()
    {
        m_rb = GetComponent<Rigidbody>();
    }

    void OnCollisionEnter(Collision col)
    {
        Trigger(col.gameObject);
    }
    void OnTriggerEnter(Collider col)
    {
        Trigger(col.gameObject);
    }

    // Called when colliding with something
    void Trigger(GameObject colObject)
    {
        PlayRandomAudioClip();

        // Note: Must not be destroyed in case other player joins in
        if (!(colObject.tag == "Player" && !m_activated))
        {
            // Leaves unless the contact is tagged Player and this prop has not been activated yet.
            return;
        }

        // Deactivate parent objects
        for (int i = 0; i < m_objectsToHideOnCollision.Length; i++)
        {
            m_objectsToHideOnCollision[i].SetActive(false);
        }

        // Destroy can only be hit once
        m_activated = true;

        AddPoints();

        SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_scoreAudio, false);
        SingletonBehaviour<IngameUIManager>.Instance.DeathCauseEffect.AnimateRacingObject(m_points);

        StartCustomEvents();

        if (m_type == Type.Physics)
        {
            Hit();
        }
        else if (m_type == Type.Destroy)
        {
            Break();
        }
    }

    void AddPoints()
    {
        SingletonBehaviour<GameManager>.Instance.AddPoints(m_points);
    }

    void Hit()
    {
        // Normalizing makes the impulse size equal to m_impactMultiplier however far the player
        // is; only the direction comes from the two positions.
        Vector3 fromPlayerVec = (transform.position - SingletonBehaviour<PlayerCharacter>.Instance.transform.position).normalized;
        m_rb.AddForce(fromPlayerVec * m_impactMultiplier, ForceMode.Impulse);

        Destroy(gameObject, m_destroyAfterSeconds);
    }

    void Break()
    {
        m_explosionEffect.Play();

        if (OnDestroy != null)
        {
            OnDestroy();
        }

        // Deactivate
        gameObject.SetActive(false);
    }

    private void Update()
    {
        m_audioTimer += Time.unscaledDeltaTime;
    }

    // Plays a collision audio random clip
    void PlayRandomAudioClip()
    {
        // Skips the sound when there are no clip sets, when the last sound was under
        // m_minDelayBetweenAudioClips ago, or outside the Ingame state. For example, hits at 0.0 s
        // and 0.3 s give one sound, and a third at 0.6 s gives another.
        if (m_collisionAudio == null || m_collisionAudio.Sets.Length == 0 || m_audioTimer < m_minDelayBetweenAudioClips ||
            SingletonBehaviour<GameManager>.Instance.GameState != GameState.Ingame)
        {
            return;
        }
        
        m_audioTimer = 0f;

        SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_collisionAudio.GetRandomClipSet(), transform.position, false);
    }

    void StartCustomEvents()
    {
        if (m_customEvents != null)
        {
            UnityEngine.EventSystems.PointerEventData pointer = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
            m_customEvents.Invoke (pointer);
        }
    }
}
