/*
 * Makes an object immovable and pushes the player back off it while they touch it during gameplay.
 * OnCollisionEnter records the push direction from the first contact and may play a bump sound.
 * OnCollisionStay and OnCollisionExit set and clear the touching flag. Update applies the push
 * each frame the flag is set. A timer limits the bump sound to once per second.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Rigidbody))]
public class StaticObject : MonoBehaviour
{
  /// <summary>
  /// m_touching is set only by collision callbacks during gameplay and is cleared when the game
  /// leaves the Ingame state.
  /// </summary>
  private bool m_canPlayAudio,
  m_touching;
  /// <summary>
  /// Counts seconds since the last bump sound. It starts at 0, so the first second after spawning
  /// is silent.
  /// </summary>
  private float m_audioTimer;
  /// <summary>
  /// The negated, normalized normal of the first contact point. It is set on enter and reused every
  /// frame while touching.
  /// </summary>
  private Vector3 m_direction;

  [Header("Requires a non-trigger collider and a non-kinematic rigidbody to activate on Player-collision.")]
  [SerializeField, Space(20f)]
  private float m_bounceForce = 0.1f;

  void Start()
  {
    //required for contact point because although it exist. It cant trigger OnCollsionEnter
    gameObject.layer = LayerMask.NameToLayer("StaticObject");
    gameObject.isStatic = true;

    //limits movement and rotation
    Rigidbody _rigidbody = GetComponent<Rigidbody>();
    // Every position and rotation axis is frozen, so the player cannot move the object, but the
    // body stays non-kinematic, which the header says is required for player collisions.
    _rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX;
    _rigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;
  }

  void Update()
  {
    // This is read before the timer is advanced, so it reflects the timer as of the previous
    // frame: a sound is allowed once at least 1 s has passed since the last bump.
    m_canPlayAudio = m_audioTimer >= 1f;
    m_audioTimer += Time.deltaTime;

    // Leaving gameplay stops any push at once, because the exit callback ignores events outside
    // Ingame.
    if (GameManager.Instance.GameState != GameState.Ingame)
      m_touching = false;

    if (m_touching == false)
      return;
    // Forced movement is cancelled first so it does not carry the player back into the object. The
    // offset is then added per frame and is not scaled by time: with a bounce force of 0.1 at 60
    // fps, the player moves 6 units per second.
    PlayerCharacter.Instance.StopForceMove();
    Vector3 _movement = m_direction * m_bounceForce;
    PlayerCharacter.Instance.transform.position += _movement;
  }

  //player touched the object. 
  void OnCollisionEnter(Collision col)
  {
    if (GameManager.Instance.GameState != GameState.Ingame)
      return;

    if (col.collider.tag == "Player")
    {
      // Only the first contact point sets the direction, even when the collision has several.
      ContactPoint _contactPoint = col.contacts[0];
      m_direction = -_contactPoint.normal.normalized;

      if (m_canPlayAudio)
        PlayAudio();
    }
  }

  //player is still touching the object.
  void OnCollisionStay(Collision col)
  {
    if (GameManager.Instance.GameState != GameState.Ingame)
      return;

    if (col.collider.tag == "Player")
    {
      m_touching = true;
    }
  }

  //player exits the objects collision.
  void OnCollisionExit(Collision col)
  {
    if (GameManager.Instance.GameState != GameState.Ingame)
      return;

    if (col.collider.tag == "Player")
    {
      m_touching = false;
    }
  }

  /// <summary>
  /// The method checks the cooldown again and restarts the timer, so bumps less than a second apart
  /// make only one sound.
  /// </summary>
  void PlayAudio()
  {
    if (!m_canPlayAudio)
      return;

    PlayerCharacter.Instance.AudioController.PlayBump();
    m_audioTimer = 0f;
    m_canPlayAudio = false;
  }
}
