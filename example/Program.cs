using System;
using EngineStub;

namespace Example
{
    /// <summary>
    /// The start: boots the game and runs typed commands from standard input, one a line (see README).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Start.Setup();
            Start.Boot();
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (!Commands.Run(line, Console.Out))
                    break;
            }
            Engine.Pause(true);
            StubServerHost.StubServer.Stop();
            return 0;
        }
    }
}
