namespace Example
{
    public static partial class MainMenuScene
    {
        public static void Build() { }
    }
}
