/*
 * Holds one episode's position, display name, kind and star cost, for use in lookups against save
 * data.
 */
using UnityEngine;

public class EpisodeDefinition
{
    public int Index;
    public string Name;

    public EpisodeType Type;
    public int StarsRequired;

    public EpisodeDefinition(int index, string name, EpisodeType type, int starsRequired)
    {
        Index = index;
        Name = name;
        Type = type;
        StarsRequired = starsRequired;
    }

    /// <summary>
    /// Fields not set here keep their defaults: Index 0, Type Levels, StarsRequired 0.
    /// </summary>
    public EpisodeDefinition(string name)
    {//used for challenge episodes
        Name = name; 
    }

    public enum EpisodeType
    {
        Levels,
        Boss,
        Racing
    }
}
