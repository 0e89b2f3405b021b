/*
 * Moves m_movingObject along its own forward direction at m_speed once Initialize has started its
 * audio, until its world z reaches m_endDistance, when Finished stops the audio and any animation.
 * On revive, a follower that has not finished is placed 30 units behind the player on z, so the
 * chase resumes from close range.
 */
using UnityEngine;

public class CarFollower : MonoBehaviour
{
    private bool m_hasBeenInitialized;

    public AudioSource m_audioSource;
    public GameObject m_movingObject;
    public Animation m_animation;
    public float m_endDistance;
    public float m_speed;

    private bool m_isFinished;

    public void Initialize()
    {
        m_hasBeenInitialized = true;
        m_audioSource.Play();
    }

    void OnEnable()
    {
        GameManager.OnRevive += OnRevive;
    }

    void OnDisable()
    {
        GameManager.OnRevive -= OnRevive;
    }

    void Update()
    {
        if (m_hasBeenInitialized && !m_isFinished)
        {
            if (m_movingObject.transform.position.z < m_endDistance)
            {
                m_movingObject.transform.position += m_movingObject.transform.forward * Time.deltaTime * m_speed;
            }
            else
            {
                // Clearing the start flag and Finished setting m_isFinished both keep later frames
                // from moving the object or finishing it again.
                m_hasBeenInitialized = false;
                Finished();
            }
        }
    }

    public void Finished()
    {
        m_isFinished = true;
        m_audioSource.Stop();

        if (m_animation != null)
        {
            m_animation.Stop();
        }
    }

    void OnRevive()
    {
        if (!m_isFinished)
        {
            // Only z changes: with the player at z 100, the follower jumps to z 70 and keeps its x
            // and y.
            m_movingObject.transform.position = new Vector3(m_movingObject.transform.position.x, m_movingObject.transform.position.y, SingletonBehaviour<PlayerCharacter>.Instance.transform.position.z - 30);
        }
    }
}
