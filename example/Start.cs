using System;
using System.IO;
using EngineStub;
using StubServerHost;

namespace Example
{
    /// <summary>
    /// Plays the engine's part at launch: starts the studio server's stand-in, registers the scenes and the
    /// Resources assets, and loads the Init scene.
    /// Settings: GAME_PREFS (the PlayerPrefs file), GAME_PLATFORM (default Android), GAME_HOST_MAP (the code's
    /// server hosts onto the local stand-in; set here when empty), GAME_SERVER_PORT (default 8765) and
    /// GAME_SERVER_OFF=1 (run without the server stand-in).
    /// </summary>
    public static class Start
    {
        public static void Setup()
        {
            string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            if (string.IsNullOrEmpty(port))
                port = "8765";
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_HOST_MAP")))
                Environment.SetEnvironmentVariable("GAME_HOST_MAP", "game.server.example=127.0.0.1:" + port + ",studio.example=127.0.0.1:" + port);
            if (Environment.GetEnvironmentVariable("GAME_SERVER_OFF") != "1" && !StubServer.IsRunning)
                StubServer.Start(int.Parse(port), Path.Combine(AppContext.BaseDirectory, "ServerData"));

            Assets.Register();
            Engine.RegisterScene("Init", InitScene.Build);
            Engine.RegisterScene("MainMenu", MainMenuScene.Build);
            LevelScene.Register();
            LevelObjectsScene.Register();
            RacingScene.Register();
        }

        public static void Boot()
        {
            Engine.Boot("Init");
        }
    }
}
