/*
 * Routes character sounds to the shared AudioManager. Steps and bumps play a random entry from
 * their lists. PlayDead plays the single clip for the matching death cause, and nothing for any
 * cause other than the six it checks.
 */
using UnityEngine;

[System.Serializable]
public class CharacterAudioSet
{
	/// <summary>
	/// Each list is sampled again on every call, so consecutive steps can sound different.
	/// </summary>
	public AudioClipDataList Steps;
    public AudioClipDataList Bumps;
    public AudioClipDataList Dash;

    public AudioClipData DeathByFalling;
    public AudioClipData DeathByBurnt;
    public AudioClipData DeathBySquished;
    public AudioClipData DeathByCut;
    public AudioClipData DeathByDrown;
    public AudioClipData DeathByHit;
}

public class CharacterAudioController : MonoBehaviour
{
    [SerializeField]
	public CharacterAudioSet AudioSet;

	public void PlayStep()
	{
		SingletonBehaviour<AudioManager>.Instance.PlaySFX(AudioSet.Steps.GetRandomClipSet());
	}

    public void PlayBump()
    {
        // Bump plays a random clip from the bump set.
        SingletonBehaviour<AudioManager>.Instance.PlaySFX(AudioSet.Bumps.GetRandomClipSet());
    }

    public void PlayDead(PlayerCharacter.DeathCause cause)
    {
		if(cause == PlayerCharacter.DeathCause.NotOnGround)
        {
            SingletonBehaviour<AudioManager>.Instance.PlaySFX(AudioSet.DeathByFalling);
        }
        else if(cause == PlayerCharacter.DeathCause.Burnt)
        {
            SingletonBehaviour<AudioManager>.Instance.PlaySFX(AudioSet.DeathByBurnt);
        }
        else if(cause == PlayerCharacter.DeathCause.Squished)
		{
            SingletonBehaviour<AudioManager>.Instance.PlaySFX(AudioSet.DeathBySquished);
		}
        else if (cause == PlayerCharacter.DeathCause.Cut)
        {
            SingletonBehaviour<AudioManager>.Instance.PlaySFX(AudioSet.DeathByCut);
        }
		else if(cause == PlayerCharacter.DeathCause.Drown)
		{
            SingletonBehaviour<AudioManager>.Instance.PlaySFX(AudioSet.DeathByDrown);
		}
		else if(cause == PlayerCharacter.DeathCause.Hit)
		{
			SingletonBehaviour<AudioManager>.Instance.PlaySFX(AudioSet.DeathByHit);
		}
    }

    AudioClip GetRandomClipFromArray(AudioClip[] clips)
    {
        // With integer bounds, Random.Range excludes the maximum, so the index runs from 0 to
        // Length-1. An empty array yields index 0, and accessing it throws.
        int index = Random.Range(0, clips.Length);
        return clips[index];
    }

}
