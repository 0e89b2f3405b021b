using System;
using System.IO;
using System.Linq;
using EngineStub;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// One run of the start, as `dotnet run --project example` joins the game: a fresh PlayerPrefs file (or the
    /// one of an earlier run), the scenes registered, Init booted, and typed commands.
    /// </summary>
    public sealed class Session : IDisposable
    {
        public static readonly string ServerPort = Environment.GetEnvironmentVariable("TEST_SERVER_PORT") ?? "8766";

        readonly StringWriter m_log = new StringWriter();
        readonly TextWriter m_console = Console.Out;

        public string PrefsFile { get; }

        public Session(string prefsFile = null)
        {
            PrefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".json");
            Environment.SetEnvironmentVariable("GAME_PREFS", PrefsFile);
            Environment.SetEnvironmentVariable("GAME_SERVER_PORT", ServerPort);
            Console.SetOut(m_log);
            Engine.Reset();
            Start.Setup();
            Start.Boot();
        }

        /// <summary>Runs typed commands, one a line, and returns what they printed.</summary>
        public string Run(params string[] lines)
        {
            StringWriter output = new StringWriter();
            foreach (string line in lines)
                Commands.Run(line, output);
            return output.ToString();
        }

        /// <summary>Everything logged since the session began.</summary>
        public string Log { get { return m_log.ToString(); } }

        public static T Find<T>(string name = null) where T : Component
        {
            return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => name == null || c.name == name);
        }

        public static string TextOf(string name)
        {
            Text text = Find<Text>(name);
            return text != null ? text.text : null;
        }

        /// <summary>Ends the run as the phone closes the app: paused, then gone. The PlayerPrefs file stays.</summary>
        public void Dispose()
        {
            Engine.Pause(true);
            Engine.Reset();
            Console.SetOut(m_console);
        }
    }
}
