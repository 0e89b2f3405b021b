namespace Example
{
    /// <summary>The character prefabs of the CharacterLibrary (placeholder until the level builder fills it).</summary>
    public static class Characters
    {
        public static CharacterLibraryItem[] LibraryItems() { return new CharacterLibraryItem[0]; }
    }
}
