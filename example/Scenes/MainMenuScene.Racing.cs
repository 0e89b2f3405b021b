/*
 * Builds the racing menu as a child of the main canvas and returns it so the main page can wire
 * its racing button to it. The menu object carries its own camera and a content made with the
 * false flag, which holds the close button, the two page arrows and a horizontal scroll snap. One
 * RacingEpisodePage is built per entry of EpisodeDefinitions.RacingEPDefs, and each page is placed
 * in the snap's screens container. Each page receives a level button, an unlockable panel and a
 * locked panel, all named from a shared prefix.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Example
{
    public static partial class MainMenuScene
    {
        /// <summary>
        /// The racing menu with its three RacingEpisodePages, under the menu's canvas: its own camera, a closed
        /// content with the close button, the page arrows and the scroll view of the pages. Each page holds its
        /// track's LevelButton (named by the page: LevelButton_RacingEp00NLevel001), the unlockable panel (stars,
        /// required stars, price, UnlockRacingEpN) and the locked panel.
        /// </summary>
        static RacingMenu BuildRacingMenu(Transform canvas)
        {
            GameObject root = Example.Build.Ui("RacingMenu", canvas);
            root.AddComponent<Camera>();
            RacingMenu menu = root.AddComponent<RacingMenu>();
            // The menu lives inside the MainMenu scene's canvas, so it is set not to persist
            // across scene loads.
            menu.m_dontDestroyOnLoad = false;

            GameObject content = Example.Build.Ui("RacingMenuContent", root.transform, false);
            menu.m_content = content;
            // Close, PreviousPage and NextPage are passed as the click handlers of these three
            // buttons.
            Example.Build.Button("RacingMenuClose", content.transform, menu.Close);
            menu.m_arrowLeft = Example.Build.Button("RacingArrowLeft", content.transform, menu.PreviousPage).gameObject;
            menu.m_arrowRight = Example.Build.Button("RacingArrowRight", content.transform, menu.NextPage).gameObject;

            GameObject scroll = Example.Build.Ui("RacingScroll", content.transform);
            scroll.AddComponent<ScrollRect>();
            HorizontalScrollSnap snap = scroll.AddComponent<HorizontalScrollSnap>();
            // The pages are parented to this container, which is the one the snap pages through.
            snap._screensContainer = Example.Build.Ui("RacingPages", scroll.transform).transform;

            // The page count follows RacingEPDefs.Length, and each index is cast to
            // RacingEpisodeID. Index 0 becomes episode 0 with number 1, so its page is named
            // RacingEp1Page.
            for (int i = 0; i < EpisodeDefinitions.RacingEPDefs.Length; i++)
                RacingPage(snap._screensContainer, (EpisodeDefinitions.RacingEpisodeID)i, i + 1);
            return menu;
        }

        static void RacingPage(Transform parent, EpisodeDefinitions.RacingEpisodeID episode, int number)
        {
            // Every object on a page is named from this prefix, for example RacingEp2LevelButton
            // and RacingEp2Price for number 2.
            string prefix = "RacingEp" + number;
            GameObject go = Example.Build.Ui(prefix + "Page", parent);
            RacingEpisodePage page = go.AddComponent<RacingEpisodePage>();
            page.m_episode = episode;
            page.m_episodeTopics = new[] { Example.Build.Text(prefix + "Topic", go.transform) };
            page.m_unlockWithSCAudio = Example.Build.Sound("UnlockWithSC");

            page.m_levelContent = Example.Build.Ui(prefix + "LevelContent", go.transform);
            Button levelButton = Example.Build.Button(prefix + "LevelButton", page.m_levelContent.transform);
            // The LevelButton goes on the same object as the Button, and its stars text and locked
            // content are children of it.
            page.m_lvlBtn = levelButton.gameObject.AddComponent<LevelButton>();
            page.m_lvlBtn.m_starsText = Example.Build.Text(prefix + "LevelStars", levelButton.transform);
            page.m_lvlBtn.m_lockedContent = Example.Build.Ui(prefix + "LevelLocked", levelButton.transform);

            // The unlockable panel is built with the false flag, as the locked panel is below. Its
            // price and stars texts are filled by the page.
            page.m_unlockableContent = Example.Build.Ui(prefix + "Unlockable", go.transform, false);
            page.m_currentStarsText = Example.Build.Text(prefix + "Stars", page.m_unlockableContent.transform);
            page.m_requiredStarsText = Example.Build.Text(prefix + "RequiredStars", page.m_unlockableContent.transform);
            page.m_priceText = Example.Build.Text(prefix + "Price", page.m_unlockableContent.transform);
            // This name drops the page prefix and reads UnlockRacingEp1, UnlockRacingEp2 and so
            // on. Its click calls UnlockViaSC on this page.
            Example.Build.Button("UnlockRacingEp" + number, page.m_unlockableContent.transform, page.UnlockViaSC);

            page.m_lockedContent = Example.Build.Ui(prefix + "Locked", go.transform, false);
            Example.Build.Text(prefix + "LockedLabel", page.m_lockedContent.transform, "Unlock the episode before");
        }
    }
}
