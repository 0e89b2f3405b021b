/*
 * Starts the app from Init into the main menu and checks what the menu does. The tests cover SC
 * and unlocks on a fresh save, levels and episodes opened by stars, buying and using characters,
 * the spinner and its timer, mute settings, the quit popup and the way back from a paused level.
 * Several tests run two Sessions, the second built from the first one's PrefsFile, to show what a
 * relaunch keeps. Active and Shown read GameObjects and Text components by name. Item reads a
 * character from CharacterLibrary.
 */
using System.Globalization;
using System.Linq;
using EngineStub;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The Init scene's start and the main menu's jobs, typed through the start.</summary>
    public class MenuTests
    {
        static string Scene { get { return SceneManager.GetActiveScene().name; } }

        static bool Active(string name)
        {
            // Gives false for a missing name too.
            return Object.FindObjectsOfType<GameObject>().Any(go => go.name == name && go.activeInHierarchy);
        }

        static string Shown(string name)
        {
            // Gives the first active, enabled Text of that name, or null when there is none.
            return Object.FindObjectsOfType<Text>().Where(t => t.name == name && t.isActiveAndEnabled).Select(t => t.text).FirstOrDefault();
        }

        /// <summary>
        /// An index past the library's characters throws.
        /// </summary>
        static CharacterLibraryItem Item(int index) { return CharacterLibrary.Instance.Characters[index]; }

        [Fact]
        public void FreshStartShowsTheMenuWith200ScAndFirstUnlocksAndASecondRunKeepsTheSave()
        {
            string prefs;
            using (Session first = new Session())
            {
                prefs = first.PrefsFile;
                first.Run("wait 3");
                Assert.Equal("MainMenu", Scene);
                // A fresh save starts with 200 SC, the first level and episode open, and the first
                // character in use.
                Assert.Equal("200", Shown("SCText"));
                Assert.False(SaveData.GetLevelSaveData(LevelDefinitions.LevelDefinitionsDict["Ep001Level001"]).Locked);
                Assert.False(SaveData.GetEpisodeSaveData(EpisodeDefinitions.StoryEPDefs[0]).Locked);
                Assert.Same(Item(0).Character, CharacterLibrary.CurrentCharacter);
                // The 5 added here is saved, so the relaunch shows 205.
                ResourceManager.AddSC(5);
            }
            using (Session second = new Session(prefs))
            {
                second.Run("wait 3");
                Assert.Equal("205", Shown("SCText"));
                Assert.True(SaveData.IsCharacterUnlocked(Item(0)));
            }
        }

        [Fact]
        public void ScSurvivesARestartThroughPlayerPrefs()
        {
            string prefs;
            using (Session first = new Session())
            {
                prefs = first.PrefsFile;
                ResourceManager.AddSC(5);
                // HasEnoughSC is true for an amount equal to the balance.
                Assert.True(ResourceManager.HasEnoughSC(ResourceManager.CurrentSCAmount));
            }
            int saved;
            using (new Session(prefs))
            {
                saved = ResourceManager.CurrentSCAmount;
                // Deducting the whole balance leaves exactly 0.
                ResourceManager.DeductSC(saved);
                Assert.Equal(0, ResourceManager.CurrentSCAmount);
            }
            // saved holds at least the 5 added in the first session.
            Assert.True(saved >= 5);
        }

        [Fact]
        public void AnUnlockedLevelStartsThroughTheLoadingScreenAndALockedOneDoesNot()
        {
            using (Session session = new Session())
            {
                // The second level is locked on a fresh save, so its click leaves the menu in
                // place. The episode title ends in 0/8, and the maximum shows three stars per
                // story level.
                session.Run("wait 2", "click LevelButton_Ep001Level002", "wait 1");
                Assert.Equal("MainMenu", Scene);
                Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.name == "EpisodeTitle" && t.text.EndsWith("\n0/8"));
                Assert.Equal((LevelDefinitions.GetStoryLevelCount() * 3).ToString(), Shown("StarsMax"));

                session.Run("click LevelButton_Ep001Level001");
                // The loading screen shows one of the known tips before the level scene loads.
                Assert.Contains(Shown("TipText"), Tips.TipList);
                session.Run("wait 1");
                Assert.Equal("Ep001Level001", Scene);
                Assert.Equal("Ep001Level001", GameManager.CurrentLevel.Scene);
            }
        }

        [Fact]
        public void EnoughStarsOpenTheNextEpisodesLevels()
        {
            using (Session session = new Session())
            {
                // Completing every mission of the first three story levels gives 9 stars here.
                // That is enough for the second episode's first level but not for the third
                // episode's.
                foreach (LevelDefinition level in LevelDefinitions.GetStoryLevelsAsList().Take(3))
                    foreach (MissionDefinition mission in level.Missions)
                        SaveData.SaveLevelMissionCompleted(level, mission);
                session.Run("wait 2");
                Assert.Equal("9", Shown("StarsCurrent"));
                Assert.True(Active("LevelButton_Ep002Level001"));
                Assert.False(SaveData.GetLevelSaveData(LevelDefinitions.LevelDefinitionsDict["Ep002Level001"]).Locked);
                Assert.False(Active("LevelButton_Ep003Level001"));
            }
        }

        [Fact]
        public void AnScCharacterUnlocksFor200AndIsUsedAndKeptAfterARestart()
        {
            string prefs;
            using (Session first = new Session())
            {
                prefs = first.PrefsFile;
                // The right arrow and a tap move to the second character. Its action costs 200,
                // which takes a fresh balance to 0.
                first.Run("wait 2", "click ButtonCharacters", "wait 1", "click CharacterArrowRight", "tap", "wait 1");
                Assert.Equal(Item(1).Name, Shown("CharacterName"));
                first.Run("click CharacterAction");
                Assert.Equal(0, ResourceManager.CurrentSCAmount);
                Assert.True(SaveData.IsCharacterUnlocked(Item(1)));
                // The same button then uses the unlocked character and closes the page.
                first.Run("click CharacterAction", "wait 1");
                Assert.False(Active("CharacterContent"));
                Assert.Same(Item(1).Character, CharacterLibrary.CurrentCharacter);
            }
            using (Session second = new Session(prefs))
            {
                second.Run("wait 2");
                Assert.Equal(1, SaveData.GetCurrentCharacterIndex());
                Assert.Same(Item(1).Character, CharacterLibrary.CurrentCharacter);
                // The page opens on the saved character, and Use keeps it.
                second.Run("click ButtonCharacters", "wait 1", "click CharacterAction", "wait 1");
                Assert.Equal(1, SaveData.GetCurrentCharacterIndex());
                Assert.Same(Item(1).Character, CharacterLibrary.CurrentCharacter);
            }
        }

        [Fact]
        public void TheActionButtonActsOnTheShownCharacterShortScOpensTheStoreAndAnAdUnlocks()
        {
            using (Session session = new Session())
            {
                // On the first character the action just uses it and closes the page.
                session.Run("wait 2", "click ButtonCharacters", "click CharacterAction", "wait 1");
                Assert.False(Active("CharacterContent"));
                Assert.Equal(0, SaveData.GetCurrentCharacterIndex());

                // Worked case: 200 - 150 = 50, short of the 200 price, so the action opens the
                // store instead. The third character then unlocks through an ad.
                ResourceManager.DeductSC(150);
                session.Run("click ButtonCharacters", "wait 1", "click CharacterArrowRight", "tap", "wait 1", "click CharacterAction");
                Assert.False(SaveData.IsCharacterUnlocked(Item(1)));
                Assert.True(Active("StoreContent"));
                Assert.Equal(50, ResourceManager.CurrentSCAmount);

                session.Run("click CharacterArrowRight", "tap", "wait 1", "click CharacterAction");
                Assert.True(SaveData.IsCharacterUnlocked(Item(2)));
            }
        }

        [Fact]
        public void AnAdSpinAndABonusSpinCollectPrizeTimesMultiplierAndTheTimerSurvivesARestart()
        {
            string prefs;
            CultureInfo region = CultureInfo.CurrentCulture;
            // Culture is pinned to en-US for the first run and switched to de-DE for the relaunch,
            // so the saved timer must read back the same under a culture with a comma decimal
            // separator. The original culture is set back at the end.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            using (Session first = new Session())
            {
                prefs = first.PrefsFile;
                first.Run("wait 2", "click ButtonSpinner", "wait 1");
                Assert.True(Active("SpinnerTimerContent"));
                // An ad spin, then a bonus spin the other way: the bonus total must be the first
                // prize times 2, 3, 5 or 10.
                first.Run("click SpinnerWatchAd", "wait 2", "swipe 200 0", "wait 5");
                int prize = int.Parse(Shown("SpinnerPrize"));
                first.Run("click SpinnerBonus", "wait 2", "swipe -200 0", "wait 5");
                int total = int.Parse(Shown("SpinnerPrize"));
                Assert.Contains(total / prize, new[] { 2, 3, 5, 10 });
                Assert.Equal(0, total % prize);
                first.Run("click SpinnerCollect", "wait 1");
                // Collecting adds the total to the fresh 200.
                Assert.Equal(200 + total, ResourceManager.CurrentSCAmount);
                Assert.False(SpinnerTimer.FreeSpinActive);
            }
            // The app is away for a second or two, while the phone's region changes.
            System.Threading.Thread.Sleep(1500);
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            using (new Session(prefs))
            {
                // One engine step after the relaunch lets the timer load. The time left must be
                // within a minute of 4 h, and between 0.9 s and 10 s below the saved value, since
                // 1.5 s passed.
                float saved = PlayerPrefs.GetFloat("SpinnerTimeLeft");
                Engine.Step();
                Assert.InRange(SpinnerTimer.TimeLeftForSpinInSeconds, 4 * 3600 - 60, 4 * 3600);
                Assert.InRange(SpinnerTimer.TimeLeftForSpinInSeconds, saved - 10, saved - 0.9f);
            }
            CultureInfo.CurrentCulture = region;
        }

        [Fact]
        public void AFreeSpinNeedsNoAdAndSpinningRestartsTheTimer()
        {
            using (Session session = new Session())
            {
                session.Run("wait 2");
                // Zeroing the timer makes the spin free, so the timer panel stays hidden.
                SpinnerTimer.SetTimerToZero();
                session.Run("click ButtonSpinner", "wait 1");
                Assert.False(Active("SpinnerTimerContent"));
                // Opened again while its close still plays, the page stays open.
                session.Run("click SpinnerClose", "click ButtonSpinner", "wait 1");
                Assert.True(Active("SpinnerContent"));
                session.Run("swipe 200 0", "wait 5");
                Assert.True(Active("SpinnerCollect"));
                // Spinning starts the 4 h timer again.
                Assert.True(SpinnerTimer.TimeLeftForSpinInSeconds > 4 * 3600 - 10);
            }
        }

        [Fact]
        public void MuteSettingsAreKeptAcrossRuns()
        {
            string prefs;
            using (Session first = new Session())
            {
                prefs = first.PrefsFile;
                first.Run("wait 2", "click ButtonSettings", "wait 1", "click ToggleSFX", "click ToggleMusic", "click SettingsClose", "wait 1");
                Assert.False(Active("SettingsContent"));
            }
            using (Session second = new Session(prefs))
            {
                second.Run("wait 2", "click ButtonSettings", "wait 1");
                // Both toggles were saved muted, and clicking music unmutes only music.
                Assert.True(Active("ToggleSFXOff") && Active("ToggleMusicOff"));
                second.Run("click ToggleMusic");
                Assert.True(SaveData.IsSFXMuted());
                Assert.False(SaveData.IsMusicMuted());
            }
        }

        [Fact]
        public void EscapeOpensTheQuitPopupOnlyOnTheBareMenuAndQuitEndsTheProgram()
        {
            using (Session session = new Session())
            {
                // Escape with the characters page open gives no quit popup.
                session.Run("wait 2", "click ButtonCharacters", "key Escape", "wait 1");
                Assert.False(Active("QuitContent"));
                session.Run("click CharacterClose", "key Escape", "wait 1");
                Assert.True(Active("QuitContent"));
                session.Run("click QuitClose", "wait 1");
                Assert.False(Active("QuitContent"));
                session.Run("key Escape", "wait 1", "click QuitYes");
                // Engine.QuitRequested is how the test sees that QuitYes asked the program to end.
                Assert.True(Engine.QuitRequested);
            }
        }

        [Fact]
        public void ThePausePagesMenuReturnsToAWorkingMenuWithProgressKept()
        {
            using (Session session = new Session())
            {
                // Back through the pause page to the menu: SC stays at 200, the level buttons are
                // shown and the spinner page still opens.
                session.Run("wait 2", "click LevelButton_Ep001Level001", "wait 3", "click PauseButton", "wait 1", "click PauseMenuButton", "wait 3");
                Assert.Equal("MainMenu", Scene);
                Assert.Equal("200", Shown("SCText"));
                Assert.True(Active("LevelButton_Ep001Level001"));
                session.Run("click ButtonSpinner", "wait 1");
                Assert.True(Active("SpinnerContent"));
            }
        }
    }
}
