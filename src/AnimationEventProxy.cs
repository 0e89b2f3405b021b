/*
 * Groups no-argument actions on one object. They toggle object lists, start and stop particles,
 * play audio through AudioManager unless TriggerEvent.Skipped is set, and shake the camera. They
 * also report mission progress, invoke inspector custom events and the OnEventPlayed action, and
 * move the player character onto or off a parent transform. With m_rewindOnRevive set, it also
 * listens to GameManager.OnRevive and reverses its hide and show lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable so its three UI sound entries show up and are saved in the inspector.
/// </summary>
[Serializable]
public class AudioClipList
{
    public AudioClipData ButtonClickPositive;
    public AudioClipData ButtonClickNegative;
    public AudioClipData OnRevive;
}

public class AnimationEventProxy : MonoBehaviour
{
    public Action OnEventPlayed;
    public bool m_rewindOnRevive;
    public GameObject[] m_hideObjects;
    public GameObject[] m_showObjects;
    public ParticleSystem[] m_playParticles;
    public ParticleSystem[] m_stopParticles;
    public AudioClipDataList m_playFirstAudioClips;
    public AudioClipDataList m_playSecondAudioClips;
    public AudioClipData m_playAudioClipsWorld1;
    public AudioClipData m_playAudioClipsWorld2;
    public CameraShakeValues m_cameraShake;
    public Transform m_playerParent;
    public UnityEngine.EventSystems.EventTrigger.TriggerEvent m_customEvents;

    #region mission reports
    [Header("Report mission:")]
    public MissionType m_missionType;
    public MissionSubType m_missionSubType;
    public int m_missionCount;
    #endregion

    /// <summary>
    /// The flag is read at both enable and disable, so it must hold the same value at both times
    /// for the revive handler to be removed.
    /// </summary>
    void OnEnable()
    {
        if (m_rewindOnRevive)
            GameManager.OnRevive += OnRevive;
    }

    void OnDisable()
    {
        if (m_rewindOnRevive)
            GameManager.OnRevive -= OnRevive;
    }

    /// <summary>
    /// Reports one unit of progress for a mission built from the three inspector fields;
    /// m_missionCount goes into the definition, not into the amount.
    /// </summary>
    public void ReportMissionProgress()
    {
        SingletonBehaviour<MissionManager>.Instance.ReportProgress(new MissionDefinition(m_missionType, m_missionSubType, m_missionCount), 1);
    }

    /// <summary>
    /// Undoes HideObjects and ShowObjects: hidden objects come back and shown ones go away again,
    /// restoring the scene from before the event.
    /// </summary>
    void OnRevive()
    {
        for (int i = 0; i < m_hideObjects.Length; i++)
        {
            m_hideObjects[i].SetActive(true);
        }

        for (int i = 0; i < m_showObjects.Length; i++)
        {
            m_showObjects[i].SetActive(false);
        }
    }

    public void HideObjects()
    {
        for (int i = 0; i < m_hideObjects.Length; i++)
        {
            m_hideObjects[i].SetActive(false);
        }
    }

    public void ShowObjects()
    {
        for (int i = 0; i < m_showObjects.Length; i++)
        {
            m_showObjects[i].SetActive(true);
        }
    }

    public void PlayParticles()
    {
        for (int i = 0; i < m_playParticles.Length; i++)
        {
            m_playParticles[i].Play();
        }
    }

    public void StopParticles()
    {
        for (int i = 0; i < m_stopParticles.Length; i++)
        {
            m_stopParticles[i].Stop();
        }
    }

    public void PlayFirstAudioClips()
    {
        // Audio methods return early while TriggerEvent.Skipped is set; the object, particle and
        // camera methods have no such check.
        if (TriggerEvent.Skipped)
            return;
        SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_playFirstAudioClips);
    }

    public void PlaySecondAudioClips()
    {
        if (TriggerEvent.Skipped)
            return;
        SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_playSecondAudioClips);
    }

    public void PlayWorldAudio1()
    {
        if (TriggerEvent.Skipped)
            return;
        // Passes this object's transform along, unlike the first and second clip sets.
        SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_playAudioClipsWorld1, transform);
    }

    public void PlayWorldAudio2()
    {
        if (TriggerEvent.Skipped)
            return;
        SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_playAudioClipsWorld2, transform);
    }

    public void PlayExternalEvent()
    {
        if (OnEventPlayed != null)
            OnEventPlayed();
    }

    public void ParentPlayerTo()
    {
        StartCoroutine(MovePlayerToParent());
    }

    public void PlayCustomEvents()
    {
        if (m_customEvents == null)
            return;

        var data = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
        m_customEvents.Invoke(data);
    }


    /// <summary>
    /// The player is parented at once, then each frame its world pose is lerped toward the parent
    /// by a growing factor. The timer rises by deltaTime/0.7, so at 60 fps it takes about 42 frames
    /// to reach 1. Each lerp starts from the current pose, so the approach runs ahead of linear
    /// before the final snap.
    /// </summary>
    IEnumerator MovePlayerToParent()
    {
        float moveTime = .7f;

        float timer = 0;
        Transform player = PlayerCharacter.Instance.transform;
        player.parent = m_playerParent;
        while (timer < 1)
        {
            player.position = Vector3.Lerp(player.position, m_playerParent.position, timer);
            player.rotation = Quaternion.Lerp(player.rotation, m_playerParent.rotation, timer);
            timer += Time.deltaTime / moveTime;
            yield return null;
        }

        player.localPosition = Vector3.zero;
        player.localRotation = Quaternion.identity;
        // Setting parent keeps world scale, which changes localScale under a scaled parent, so
        // scale is forced back to one.
        PlayerCharacter.Instance.transform.localScale = Vector3.one;
    }

    public void UnparentPlayer()
    {
        // Clearing the parent keeps the current world pose; scale is reset to one as in
        // MovePlayerToParent.
        PlayerCharacter.Instance.transform.parent = null;
        PlayerCharacter.Instance.transform.localScale = Vector3.one;
    }

    public void ShakeCamera()
    {
        SingletonBehaviour<CameraManager>.Instance.Shake(m_cameraShake);
    }
}
