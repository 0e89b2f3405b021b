/*
 * Registers, with the engine's resource table, the loading screen prefab and one blank sprite for
 * each mission icon name, under the paths the game loads them by. The s_registered flag makes
 * repeated calls do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using EngineStub;

namespace Example
{
    /// <summary>
    /// The Resources folder: the loading screen prefab and the mission icon sheet (blank placeholder sprites).
    /// </summary>
    public static class Assets
    {
        /// <summary>
        /// Each name becomes the resource path "Mission_Icons_01/" plus the name, and it also
        /// becomes the name of its sprite.
        /// </summary>
        static readonly string[] s_missionIcons =
        {
            "Mission_Icon_Beer_Bottle_01", "Mission_Icon_BikeWheel_01", "Mission_Icon_Boss_01", "Mission_Icon_Car_Wheel_01",
            "Mission_Icon_Chainsaw_01", "Mission_Icon_CoffeeCup_01", "Mission_Icon_Conrete_Mixer_01", "Mission_Icon_Drinking_Bottle_01",
            "Mission_Icon_Football_01", "Mission_Icon_Jackhammer_01", "Mission_Icon_Key_01", "Mission_Icon_Lawn_Mower_01",
            "Mission_Icon_LeafBlower_01", "Mission_Icon_Lollipop_01", "Mission_Icon_Milk_Carton_01", "Mission_Icon_Paper_Roll_01",
            "Mission_Icon_PotChaser_01", "Mission_Icon_RubberBall_01", "Mission_Icon_SodaCan_01", "Mission_Icon_Sprinkler_01",
            "Mission_Icon_SugarCube_01", "Mission_Icon_Tennis_Machine_01", "Mission_Icon_Toaster_01", "Mission_Icon_Vacuum_01",
            "Mission_Icon_Wine_Bottle_01"
        };

        static bool s_registered;

        public static void Register()
        {
            // The flag is set before anything is registered, so a second call returns at once and
            // registers nothing twice.
            if (s_registered)
                return;
            s_registered = true;
            Engine.RegisterResource("LoadingScreen", Build.Prefab("LoadingScreen", go =>
            {
                go.AddComponent<Canvas>();
                // The tip text is a child of the prefab root, and LoadingScreen reaches it only
                // through this field.
                go.AddComponent<LoadingScreen>().m_tipText = Build.Text("TipText", go.transform);
            }));
            foreach (string icon in s_missionIcons)
                Engine.RegisterResource("Mission_Icons_01/" + icon, Build.Sprite(icon));
        }
    }
}
