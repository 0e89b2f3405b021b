/*
 * Central audio player. At Start it builds a pool of SFX sources, applies the saved SFX and music
 * mute flags, and, when a LevelData exists, plays the level intro clip, the ambient loop and then
 * the background track. Every PlaySFX overload checks its clip data and then goes through
 * PlayClipAt. Flat sounds share one source, while World sounds each take a pooled source placed in
 * the scene. Two music sources work together so a one-off clip can interrupt the main track while
 * the main track fades out and back in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[DisallowMultipleComponent]
public class AudioManager : SingletonBehaviour<AudioManager>
{
	/// <summary>
	/// Flat sounds play on the shared m_sfxSourceFlat and ignore position and radius; World sounds
	/// get their own pooled source placed at a point.
	/// </summary>
	public enum Space
	{
		Flat,
		World
	}


	public AudioSource m_musicSourcePrimary;
	public AudioSource m_ambientSourcePrimary;
	/// <summary>
	/// Plays interrupting clips in InterruptMusicWithClipSequence while the primary track is faded
	/// down.
	/// </summary>
	public AudioSource m_musicSourceSecondary;
	public AudioSource m_sfxSourceFlat;
	/// <summary>
	/// Only read as a settings template for pooled World sources; PlayClipAt never plays it
	/// directly.
	/// </summary>
	public AudioSource m_sfxSourceWorld;

	[SerializeField] public AudioClipList GenericUIAudioClips;

	/// <summary>
	/// Stays 0 unless the level has a start clip, in which case the background track waits that
	/// clip's length.
	/// </summary>
	private float m_initialMusicDelay;
	/// <summary>
	/// Cached so PlayClipAt can reapply the mute state each time it reuses a source.
	/// </summary>
	private bool m_mutedSFX;
	private int m_sfxSourceCount = 10;
	/// <summary>
	/// Starts with m_sfxSourceCount entries and grows in PlayClipAt when every entry is in use; the
	/// shown code never removes entries.
	/// </summary>
	private List<PooledAudioSource> m_aSourcePool = new List<PooledAudioSource>();

	private void Start()
	{
		// The pool must exist before SetAudioSFXMuted runs, so that its scene-wide search finds
		// and mutes the new sources too.
		CreateSFXSources();

		SetAudioSFXMuted(SaveData.IsSFXMuted());
		SetAudioMusicMuted(SaveData.IsMusicMuted());

		// Scenes without LevelData get no intro, ambient or background music.
		if (!SingletonBehaviour<LevelData>.Instance)
			return;

		PlayLevelStartClip();
		InitializeAmbientTrack();
		StartCoroutine(InitializeBGTrack());
	}

	private void CreateSFXSources()
	{
		for (int i = 0; i < m_sfxSourceCount; i++)
		{
			CreateNewSFXSource();
		}
	}

	private PooledAudioSource CreateNewSFXSource()
	{
		// Each pooled source is a new root-level GameObject holding both the pool wrapper and its
		// AudioSource.
		PooledAudioSource source = new GameObject("SFXSource").AddComponent<PooledAudioSource>();
		source.ASource = source.gameObject.AddComponent<AudioSource>();

		m_aSourcePool.Add(source);
		return source;
	}

	private void PlayLevelStartClip()
	{
		if (SingletonBehaviour<LevelData>.Instance.LevelStartClip.Clip)
		{
			m_initialMusicDelay = SingletonBehaviour<LevelData>.Instance.LevelStartClip.Clip.length;
			PlaySFX(SingletonBehaviour<LevelData>.Instance.LevelStartClip);
		}
	}

	private void InitializeAmbientTrack()
	{
		if (SingletonBehaviour<LevelData>.Instance.BackgroundAmbient.Clip)
		{
			m_ambientSourcePrimary.clip = SingletonBehaviour<LevelData>.Instance.BackgroundAmbient.Clip;
			m_ambientSourcePrimary.volume = SingletonBehaviour<LevelData>.Instance.BackgroundAmbient.Volume;
			m_ambientSourcePrimary.Play();
		}
	}

	private IEnumerator InitializeBGTrack()
	{
		yield return new WaitForSeconds(m_initialMusicDelay);

		m_musicSourcePrimary.clip = SingletonBehaviour<LevelData>.Instance.BackgroundTrack.Clip;
		m_musicSourcePrimary.volume = SingletonBehaviour<LevelData>.Instance.BackgroundTrack.Volume;

		m_musicSourcePrimary.Play();
	}

	public void SetAudioSFXMuted(bool muted)
	{
		// Collects every active AudioSource in the scene except the two music sources, so the
		// ambient source and the pooled sources follow the SFX setting.
		AudioSource[] sources = FindObjectsOfType<AudioSource>();
		List<AudioSource> sfxSources = new List<AudioSource>();

		// Skip over MUSIC sources
		for (int i = 0; i < sources.Length; i++)
		{
			if (sources[i] != m_musicSourcePrimary && sources[i] != m_musicSourceSecondary)
			{
				sfxSources.Add(sources[i]);
			}
		}

		if (muted)
		{
			for (int i = 0; i < sfxSources.Count; i++)
			{
				sfxSources[i].mute = true;
			}
		}
		else
		{
			for (int i = 0; i < sfxSources.Count; i++)
			{
				sfxSources[i].mute = false;
			}
		}

		m_mutedSFX = muted;
		SaveData.SetSFXMuted(muted);
	}

	public void SetAudioMusicMuted(bool muted)
	{
		// The ambient source is left out here; it is muted together with SFX instead.
		m_musicSourcePrimary.mute = muted;
		m_musicSourceSecondary.mute = muted;
		SaveData.SetMusicMuted(muted);
	}

	public AudioSource PlaySFX(AudioClipData aSet, bool loop = false)
	{
		if (!IsAudioDataValid(aSet))
			return null;

		return PlayClipAt(aSet.Clip, Vector3.zero, aSet.Volume, loop, aSet.Radius, Space.Flat);
	}

	public List<AudioSource> PlaySFX(AudioClipDataList aSetList, bool loop = false)
	{
		if (!IsAudioDataValid(aSetList))
			return null;

		// Flat playback always returns m_sfxSourceFlat, so every entry in this list is that same
		// source.
		List<AudioSource> list = new List<AudioSource>();

		for (int i = 0; i < aSetList.Sets.Length; i++)
			list.Add(PlayClipAt(aSetList.Sets[i].Clip, Vector3.zero, aSetList.Sets[i].Volume, loop, aSetList.Sets[i].Radius, Space.Flat));

		return list;
	}

	public AudioSource PlaySFX(AudioClipData aSet, Vector3 position, bool loop = false)
	{
		if (!IsAudioDataValid(aSet))
			return null;

		AudioSource aSource = PlayClipAt(aSet.Clip, position, aSet.Volume, loop, aSet.Radius, Space.World);
		// Clears any parent left from an earlier Transform-based play, so the sound stays at the
		// given position.
		aSource.transform.parent = null;
		return aSource;
	}

	public List<AudioSource> PlaySFX(AudioClipDataList aSetList, Vector3 position, bool loop = false)
	{
		if (!IsAudioDataValid(aSetList))
			return null;

		List<AudioSource> list = new List<AudioSource>();

		for (int i = 0; i < aSetList.Sets.Length; i++)
			list.Add(PlayClipAt(aSetList.Sets[i].Clip, position, aSetList.Sets[i].Volume, loop, aSetList.Sets[i].Radius, Space.World));

		for (int i = 0; i < list.Count; i++)
			list[i].transform.parent = null;

		return list;
	}

	public AudioSource PlaySFX(AudioClipData aSet, Transform parent, bool loop = false)
	{
		if (!IsAudioDataValid(aSet))
			return null;

		AudioSource aSource = PlayClipAt(aSet.Clip, parent.position, aSet.Volume, loop, aSet.Radius, Space.World);
		// Parenting makes the sound follow the moving transform; the next reuse through the
		// position overload unparents it.
		aSource.transform.parent = parent;

		return aSource;
	}

	public List<AudioSource> PlaySFX(AudioClipDataList aSetList, Transform parent, bool loop = false)
	{
		if (!IsAudioDataValid(aSetList))
			return null;

		List<AudioSource> list = new List<AudioSource>();

		for (int i = 0; i < aSetList.Sets.Length; i++)
		{
			AudioSource aSource = PlayClipAt(aSetList.Sets[i].Clip, parent.position, aSetList.Sets[i].Volume, loop, aSetList.Sets[i].Radius, Space.World);
			aSource.transform.parent = parent;
			list.Add(aSource);
		}

		return list;
	}

	bool IsAudioDataValid(AudioClipData data)
	{
		if (data.Clip == null)
		{
			Debug.LogError("AudioClipData is null!");
			return false;
		}

		return true;
	}

	/// <summary>
	/// A single null clip rejects the whole list. An empty Sets array passes and gives an empty
	/// result.
	/// </summary>
	bool IsAudioDataValid(AudioClipDataList data)
	{
		for (int i = 0; i < data.Sets.Length; i++)
		{
			if (data.Sets[i].Clip == null)
			{
				Debug.LogError("AudioClipData is null!");
				return false;
			}
		}

		return true;
	}

	private AudioSource PlayClipAt(AudioClip clip, Vector3 pos, float volume, bool loop, float radius, Space space)
	{
		if (clip == null)
		{
			Debug.LogError("Trying to play null audio clip!");
			return null;
		}

		AudioSource audioSource = null;
		PooledAudioSource pooledSource = null;

		// Get last inactive AudioSource
		for (int i = 0; i < m_aSourcePool.Count; i++)
		{
			if (!m_aSourcePool[i].InUse)
			{
				pooledSource = m_aSourcePool[i];
			}
		}

		if (pooledSource == null)
		{
			Debug.LogWarning("Creating new Audio Source. There are a lot of simultaneous SFX playing, consider optimizing.");
			pooledSource = CreateNewSFXSource();
		}

		if (space == Space.World)
		{
			pooledSource.ASource.clip = clip;
			pooledSource.ASource.volume = volume;
			pooledSource.ASource.loop = loop;

			pooledSource.transform.position = pos;

			// 3D settings come from the World template, but maxDistance comes from each clip's
			// Radius.
			pooledSource.ASource.spatialBlend = m_sfxSourceWorld.spatialBlend;
			pooledSource.ASource.dopplerLevel = m_sfxSourceWorld.dopplerLevel;
			pooledSource.ASource.spread = m_sfxSourceWorld.spread;
			pooledSource.ASource.rolloffMode = m_sfxSourceWorld.rolloffMode;
			pooledSource.ASource.minDistance = m_sfxSourceWorld.minDistance;
			pooledSource.ASource.maxDistance = radius;

			pooledSource.ASource.Play();

			// A looping source is marked busy forever so it is never taken for reuse; a one-shot
			// is busy for the clip's length.
			if (loop)
				pooledSource.OnPlay(float.PositiveInfinity);
			else
				pooledSource.OnPlay(clip.length);

			audioSource = pooledSource.ASource;
		}
		else if (space == Space.Flat)
		{
			// Non-looping flat clips can overlap through PlayOneShot. A looping one replaces the
			// shared source's clip and keeps looping until something stops that source.
			audioSource = m_sfxSourceFlat;

			if (!loop)
			{
				m_sfxSourceFlat.PlayOneShot(clip, volume);
			}
			else
			{
				m_sfxSourceFlat.clip = clip;
				m_sfxSourceFlat.loop = true;
				m_sfxSourceFlat.Play();
			}
		}

		// The mute flag is applied again on every play because reused sources may have been missed
		// by an earlier SetAudioSFXMuted call.
		if (m_mutedSFX)
		{
			audioSource.mute = true;
		}
		else
		{
			audioSource.mute = false;
		}

		return audioSource;
	}

	public void PlayMusic(AudioClipData music = null)
	{
		// A null argument or a null clip just restarts whatever clip the primary source already
		// holds.
		if (music != null && music.Clip)
		{
			m_musicSourcePrimary.clip = music.Clip;
		}

		m_musicSourcePrimary.Play();
	}

	public void InterruptMusicWithClip(AudioClipData data, AudioClipData newMusic = null)
	{
		StartCoroutine(InterruptMusicWithClipSequence(data, newMusic));
	}

	IEnumerator InterruptMusicWithClipSequence(AudioClipData data, AudioClipData newMusic)
	{
		m_musicSourceSecondary.clip = data.Clip;
		m_musicSourceSecondary.loop = false;
		m_musicSourceSecondary.Play();

		// This volume is captured before the fade starts, so the final fade returns to the level
		// the track had before the interruption.
		float _origVolume = m_musicSourcePrimary.volume;

		StartCoroutine(FadeAudioSourceVolume(m_musicSourcePrimary, m_musicSourcePrimary.volume, 0f, 0.4f));

		float _timer = 0f;

		// The wait adds up frame times until it passes the clip length, for example 2.5 s of clip
		// at 0.02 s per frame takes about 126 frames.
		while (_timer <= data.Clip.length)
		{
			_timer += Time.deltaTime;
			yield return null;
		}

		// The primary source keeps its faded-out volume of 0 at this point, so new music starts
		// silent and then fades in.
		if (newMusic != null && newMusic.Clip != null)
			PlayMusic(newMusic);
		
		m_musicSourceSecondary.Stop();

		StartCoroutine(FadeAudioSourceVolume(m_musicSourcePrimary, 0f, _origVolume, 1f));
	}

	IEnumerator FadeAudioSourceVolume(AudioSource source, float from, float to, float fadeTime)
	{
		float _timer = 0f;

		while (_timer <= 1f)
		{
			source.volume = Mathf.Lerp(from, to, _timer);
			// Dividing by fadeTime makes t cover 0 to 1 over fadeTime seconds; with fadeTime 0.4
			// and 0.02 s frames, t grows by 0.05 each frame.
			_timer += Time.deltaTime / fadeTime;
			yield return null;
		}

		// The last loop step can stop with t just below 1, so the target volume is set exactly
		// here.
		source.volume = to;
	}

	public void StopMusic()
	{
		m_musicSourcePrimary.Stop();
	}
}
