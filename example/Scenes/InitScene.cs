/*
 * Builds the Init scene. Each persistent manager gets its own root object, the cross-promotion id
 * and the character library are filled in, a scene AudioManager is added, and GameInit comes last.
 * Audio also builds the per-scene AudioManager with its five sources and generic UI clips for the
 * level scenes.
 */
using UnityEngine;
using ALVORIA.CrossPromotion;

namespace Example
{
    /// <summary>
    /// The Init scene: the persistent managers and the game's own start (GameInit), which loads the main menu.
    /// </summary>
    public static class InitScene
    {
        public static void Build()
        {
            // With no parent, each manager is a root object of the scene.
            Example.Build.Add<AdsManagerInfo>("AdsManagerInfo");
            Example.Build.Add<AdManager>("AdManager");
            Example.Build.Add<IAPManager>("IAPManager");
            Example.Build.Add<SocialManager>("SocialManager");
            Example.Build.Add<TimeManager>("TimeManager");
            Example.Build.Add<ResourceManager>("ResourceManager");
            Example.Build.Add<ShareToServices>("ShareToServices");
            Example.Build.Add<CrossPromotion>("CrossPromotion").ID = "ThisGame";
            Example.Build.Add<CharacterLibrary>("CharacterLibrary").Characters = Characters.LibraryItems();
            // A null parent puts the AudioManager at the scene root.
            Audio(null);
            // GameInit is added last, so every manager above is already in the scene when it
            // appears.
            Example.Build.Add<GameInit>("GameInit");
        }

        /// <summary>The scene's AudioManager with its sources; one in every scene, none kept across loads.</summary>
        public static AudioManager Audio(Transform parent)
        {
            AudioManager audio = Example.Build.Add<AudioManager>("AudioManager", parent);
            audio.m_dontDestroyOnLoad = false;
            GameObject go = audio.gameObject;
            // Five sources on one object: primary and secondary music, ambient, and flat and world
            // effects, all silent until played.
            audio.m_musicSourcePrimary = Example.Build.Source(go);
            audio.m_musicSourceSecondary = Example.Build.Source(go);
            audio.m_ambientSourcePrimary = Example.Build.Source(go);
            audio.m_sfxSourceFlat = Example.Build.Source(go);
            audio.m_sfxSourceWorld = Example.Build.Source(go);
            // Short silent clips stand in for the generic UI sounds, 0.2 s for clicks and 0.5 s
            // for revive.
            audio.GenericUIAudioClips = new AudioClipList
            {
                ButtonClickPositive = Example.Build.Sound("ButtonClickPositive", 0.2f),
                ButtonClickNegative = Example.Build.Sound("ButtonClickNegative", 0.2f),
                OnRevive = Example.Build.Sound("OnRevive", 0.5f)
            };
            return audio;
        }
    }
}
