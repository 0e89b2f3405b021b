using UnityEngine;

namespace Example
{
    public static partial class MainMenuScene
    {
        /// <summary>The racing menu with its three RacingEpisodePages, under the menu's canvas.</summary>
        static RacingMenu BuildRacingMenu(Transform canvas) { return null; }
    }
}
