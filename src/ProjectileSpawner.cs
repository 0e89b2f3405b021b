/*
 * Spawns projectile prefabs at a node, either on a repeating timer or on demand, and plays an
 * optional shot sound at the node. Initialize starts a loop that fires at once and then every
 * m_shootInterval seconds until Stop is called. ShootDefault and ShootWithForce also launch the
 * new Projectile themselves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProjectileSpawner : MonoBehaviour {
    public bool m_initializeOnStart;
    public GameObject m_projectilePrefab;
    public Transform m_projectileSpawnNode;
    public float m_shootInterval;

    public AudioClipData m_shootAudio;

    private Coroutine m_shootSequence;
    private bool m_initialized;

    // Use this for initialization
    void Start ()
    {
        if (m_initializeOnStart)
        {
            Initialize();
        }
    }

    public void Initialize()
    {
        m_initialized = true;
        // Stop ends this loop but leaves m_initialized true.
        m_shootSequence = StartCoroutine(ShootSequence());
    }

    public void Stop()
    {
        if (m_shootSequence != null)
        {
            StopCoroutine(m_shootSequence);
        }
    }

    IEnumerator ShootSequence()
    {
        while (true)
        {
            if (m_initialized)
            {
                Shoot();
            }

            // With an interval of 0 the wait still lasts a frame, so the loop fires at most once
            // per frame.
            yield return new WaitForSeconds(m_shootInterval);
        }
    }

    public void Shoot()
    {
        // Shoot only instantiates, so the prefab has to launch itself, for example through
        // Projectile's shoot-on-start.
        Instantiate(m_projectilePrefab, m_projectileSpawnNode.position, m_projectileSpawnNode.rotation);
        if (m_shootAudio.IsValid)
            AudioManager.Instance.PlaySFX(m_shootAudio, m_projectileSpawnNode.position);
    }

    public void ShootDefault()
    {
        GameObject go = Instantiate(m_projectilePrefab, m_projectileSpawnNode.position, m_projectileSpawnNode.rotation);
        // This requires the prefab to carry a Projectile component.
        Projectile p = go.GetComponent<Projectile>();
        p.ShootDefault();
        if (m_shootAudio.IsValid)
            AudioManager.Instance.PlaySFX(m_shootAudio, m_projectileSpawnNode.position);
    }

    public void ShootWithForce(Vector3 force)
    {
        GameObject go = Instantiate(m_projectilePrefab, m_projectileSpawnNode.position, m_projectileSpawnNode.rotation);
        Projectile p = go.GetComponent<Projectile>();
        p.ShootWithForce(force);
        if (m_shootAudio.IsValid)
            AudioManager.Instance.PlaySFX(m_shootAudio, m_projectileSpawnNode.position);
    }
}
