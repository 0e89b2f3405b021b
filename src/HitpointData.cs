/*
 * Tracks a step-by-step health count in which each hitpoint slot is a set of objects, particles
 * and a start sound that are shown while that slot is current. Initialize starts at the last slot.
 * Each GetHit moves down one slot, hides every slot, then shows the new one, or sets IsDead once
 * the index drops below zero.
 */
using UnityEngine;

public class HitpointData : MonoBehaviour {

    [System.Serializable]
    public class Hitpoint {

        public GameObject[] VisibleObjects;
        public ParticleSystem[] Particles;

        public AudioClipData StartAudio;

        public float Speed;

        public void Activate( Transform t ) {
            for ( int i = 0; i < VisibleObjects.Length; ++i ) {
                VisibleObjects[i].SetActive( true );
            }

            for ( int i = 0; i < Particles.Length; ++i ) {
                Particles[i].Play();
            }
            // The sound plays at the given transform's position, and only when the clip data
            // reports itself valid.
            if ( StartAudio.IsValid ) {
                SingletonBehaviour<AudioManager>.Instance.PlaySFX( StartAudio, t.position, false );
            }
        }

        public void Disable() {
            for ( int i = 0; i < VisibleObjects.Length; ++i ) {
                VisibleObjects[i].SetActive( false );
            }

            for ( int i = 0; i < Particles.Length; ++i ) {
                Particles[i].Stop();
            }
        }

    }

    public Hitpoint[] m_hitpointData;

    [Space( 20f )]
    public bool UseSpeedValues;

    public int CurrentHitpoint { get; private set; }
    public bool IsDead { get; private set; }

    private bool m_initialized;

    public void Initialize() {
        // The guard lets repeated calls through without resetting the count or re-activating the
        // top slot.
        if ( m_initialized ) {
            return;
        }
        m_initialized = true;

        // With three slots, the count starts at index 2, so three hits bring it to -1.
        CurrentHitpoint = m_hitpointData.Length - 1;
        m_hitpointData[CurrentHitpoint].Activate( transform );
    }

    public int MaxHitpoints() {
        return m_hitpointData.Length;
    }

    public void GetHit() {
        CurrentHitpoint--;

        // Every slot is hidden first, so only the newly current slot shows afterwards, and none
        // shows after death.
        for ( int i = 0; i < m_hitpointData.Length; ++i ) {
            m_hitpointData[i].Disable();
        }

        if ( CurrentHitpoint < 0 ) {
            IsDead = true;
            return;
        }

        m_hitpointData[CurrentHitpoint].Activate( transform );
    }

    public Hitpoint GetCurrentHitpointData() {
        return m_hitpointData[CurrentHitpoint];
    }
}
