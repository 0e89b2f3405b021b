using UnityEngine;

namespace Example
{
    /// <summary>The story levels.</summary>
    public static class LevelScene
    {
        /// <summary>What a basic level holds, for scenes that add their own objects on top.</summary>
        public class Level
        {
            public Transform Root;
        }

        public static void Register() { }

        /// <summary>Builds the basics of a story level (ground, player, camera rig, managers, in-game UI).</summary>
        public static Level Basics(string scene) { return new Level(); }
    }
}
