/*
 * Turns one line of text into simulated input or a state dump, steps the engine so the game sees
 * each input change in a frame of its own, and echoes or reports to the output writer. Pointer
 * commands either go to a named object through PointerSim or use the mouse at the screen centre.
 * Run returns false on quit, or when the game itself has requested a quit, which tells the caller
 * to stop feeding lines.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EngineStub;

namespace Example
{
    /// <summary>
    /// The typed commands: click NAME, tap, down [NAME], up [NAME], swipe DX DY, key KEYCODE, wait SECONDS, show, quit.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// Number of pointer moves between press and release in a swipe, one engine frame each.
        /// </summary>
        const int SwipeFrames = 4;

        /// <summary>Runs one command; false when the start should end.</summary>
        public static bool Run(string line, TextWriter output)
        {
            // Empty entries are dropped, so "  click   Play " splits into "click" and "Play".
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped without echo and keep the run
            // going.
            if (words.Length == 0 || words[0].StartsWith("#"))
                return true;
            output.WriteLine("> " + line.Trim());
            switch (words[0])
            {
                case "click":
                    GameObject target = FindActive(words.Length > 1 ? words[1] : "");
                    // A failed click is reported, but a frame is still stepped, so a script's
                    // timing does not depend on whether the target was found.
                    if (target == null || !PointerSim.Click(target))
                        output.WriteLine("no active button " + (words.Length > 1 ? words[1] : ""));
                    Engine.Step();
                    break;
                case "tap":
                    // A tap is a press at the centre and a release, each in its own frame.
                    Press(true);
                    Press(false);
                    break;
                case "down":
                case "up":
                    bool down = words[0] == "down";
                    // With a name, the press or release goes to that object; without one, the
                    // mouse button is set at the screen centre.
                    if (words.Length > 1)
                    {
                        GameObject area = FindActive(words[1]);
                        if (area == null || !(down ? PointerSim.Down(area) : PointerSim.Up(area)))
                            output.WriteLine("no active input " + words[1]);
                        Engine.Step();
                    }
                    else
                        Press(down);
                    break;
                case "swipe":
                    // Missing or unparsable numbers become 0, so "swipe 100" moves 100 pixels
                    // right with no vertical motion.
                    Swipe(Number(words, 1), Number(words, 2));
                    break;
                case "key":
                    KeyCode key;
                    // The parse ignores case, so "key escape" gives KeyCode.Escape.
                    if (words.Length < 2 || !Enum.TryParse(words[1], true, out key))
                    {
                        output.WriteLine("unknown key");
                        break;
                    }
                    // The key is held for one frame and released in the next.
                    Engine.SetKey(key, true);
                    Engine.Step();
                    Engine.SetKey(key, false);
                    Engine.Step();
                    break;
                case "wait":
                    // The argument is in seconds; a missing or bad value runs 0.
                    Engine.Run(Number(words, 1));
                    break;
                case "show":
                    Show(output);
                    break;
                case "quit":
                    return false;
                default:
                    output.WriteLine("unknown command " + words[0]);
                    break;
            }
            // After every command, a quit requested by the game ends the run.
            return !Engine.QuitRequested;
        }

        static float Number(string[] words, int index)
        {
            float value;
            // Invariant culture makes "0.5" parse the same under any locale.
            return words.Length > index && float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
        }

        /// <summary>
        /// The screen centre in pixels, with z at 0.
        /// </summary>
        static Vector3 Centre { get { return new Vector3(Screen.width / 2f, Screen.height / 2f, 0f); } }

        static void Press(bool down)
        {
            // Only a press moves the pointer, so a release happens wherever the pointer already
            // is, and a swipe releases at its end point.
            if (down)
                Engine.SetMousePosition(Centre);
            Engine.SetMouseButton(0, down);
            Engine.Step();
        }

        static void Swipe(float dx, float dy)
        {
            Press(true);
            // For i from 1 to 4, the position is the centre plus the delta times i/4, so "swipe
            // 100 0" moves to +25, +50, +75 and +100 pixels over four frames.
            for (int i = 1; i <= SwipeFrames; i++)
            {
                Engine.SetMousePosition(Centre + new Vector3(dx, dy, 0f) * i / SwipeFrames);
                Engine.Step();
            }
            Press(false);
        }

        /// <summary>The active GameObject with this name that takes pointer input; else any active one.</summary>
        static GameObject FindActive(string name)
        {
            // An active match that has an event-handler component is returned at once. Otherwise
            // the first active match seen is kept as a fallback, and null comes back when nothing
            // matches.
            GameObject any = null;
            foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
            {
                if (go.name != name || !go.activeInHierarchy)
                    continue;
                // GetComponent with an interface finds any component that implements it, such as a
                // Button.
                if (go.GetComponent<IEventSystemHandler>() != null)
                    return go;
                any = any ?? go;
            }
            return any;
        }

        static void Show(TextWriter output)
        {
            output.WriteLine("scene: " + SceneManagerName());
            // "-" is shown when no GameManager instance exists.
            output.WriteLine("state: " + (GameManager.Instance != null ? GameManager.Instance.GameState.ToString() : "-"));
            output.WriteLine("SC: " + ResourceManager.CurrentSCAmount);
            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            {
                // Only active, enabled texts with content are listed, and newlines become spaces
                // so each text stays on one output line.
                if (text.isActiveAndEnabled && !string.IsNullOrEmpty(text.text))
                    output.WriteLine("  " + text.name + ": " + text.text.Replace("\n", " "));
            }
        }

        static string SceneManagerName()
        {
            return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        }
    }
}
