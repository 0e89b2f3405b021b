/*
 * A singleton list of selectable characters and how each is unlocked. On Awake it makes the
 * character at the saved index the static current character. Name lookup compares each entry's
 * Character.m_name and falls back to the first entry with a warning.
 */
using UnityEngine;

[System.Serializable]
public class CharacterLibraryItem
{
    public enum UnlockType
    {
        Free,
        Ad,
        IAP,
        SC
    }

    public Character Character;
    public string Name;

    public UnlockType Unlock;
}

public class CharacterLibrary : SingletonBehaviour<CharacterLibrary>
{
    public static Character CurrentCharacter { get; private set; }

    [SerializeField]
    public CharacterLibraryItem[] Characters;

    public override void Awake()
    {
        base.Awake();

        int characterIndex = SaveData.GetCurrentCharacterIndex();
        // The saved index must fall within Characters, or this indexing throws.
        SetCurrentCharacter(Characters[characterIndex].Character);
    }

    public static void SetCurrentCharacter(Character c)
    {
        CurrentCharacter = c;
    }

    public Character GetCharacterByName(string name)
    {
        for (int i = 0; i < Characters.Length; i++)
        {
            if (Characters[i].Character.m_name == name)
            {
                return Characters[i].Character;
            }
        }

        Debug.LogWarning("Couldn't find Character by name " + name);
        return Characters[0].Character;
    }
}
