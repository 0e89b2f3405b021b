/*
 * Serializable clip settings (clip, radius, volume 0 to 1) and a list that returns a random entry,
 * or refuses when any entry lacks a clip.
 */
using System;
using UnityEngine;

[Serializable]
public class AudioClipData
{
    public AudioClip Clip;
    public float Radius = 45;
    [Range(0, 1)]
    public float Volume = 1f;

    public bool IsValid
    {
        get
        {
            return Clip != null;
        }
    }
}

[Serializable]
public class AudioClipDataList
{
    public AudioClipData[] Sets;

    /// <summary>
    /// Returns null and logs an error if any entry has no clip; otherwise each entry is equally
    /// likely.
    /// </summary>
    public AudioClipData GetRandomClipSet()
    {
        if (!IsDataValid())
            return null;

        int randomIndex = UnityEngine.Random.Range(0, Sets.Length);

        return Sets[randomIndex];
    }

    bool IsDataValid()
    {
        for (int i = 0; i < Sets.Length; i++)
        {
            if (Sets[i].Clip == null)
            {
                Debug.LogError("Audio data is not valid!");
                return false;
            }
        }

        return true;
    }
}
