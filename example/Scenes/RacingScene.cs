namespace Example
{
    public static class RacingScene
    {
        public static void Register() { }
    }
}
