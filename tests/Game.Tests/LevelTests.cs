/*
 * Plays the first level from the main menu and checks the intro cutscene, walking, dashing and its
 * cooldown, and collecting. It also covers dying, reviving with SC or an ad, the revive price
 * rising per use, game over, pause, and the save results of a finished level. Enter and
 * UntilWaitingForStart step the engine frame by frame until the level waits for the first tap, so
 * each test starts at a known moment. s_walkIntoHotPlate is a fixed tap rhythm whose timing
 * decides where the player stands. Assertions read GameManager's state, the player's transform and
 * speeds, ResourceManager's SC and shown texts.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The walking level Ep001Level001, entered from the main menu's level button.</summary>
    public class LevelTests
    {
        /// <summary>
        /// Looked up once for the class, so a missing key would make every test here fail at type
        /// initialisation.
        /// </summary>
        static readonly LevelDefinition s_level = LevelDefinitions.LevelDefinitionsDict["Ep001Level001"];

        // Menu, level button, through the intro to its first frame of WaitingForStart (the figure turns from then on).
        static void Enter(Session s)
        {
            s.Run("wait 3", "click LevelButton_Ep001Level001");
            UntilWaitingForStart();
        }

        static void UntilWaitingForStart()
        {
            // Steps at most 150 frames. The null check comes first because State reads
            // GameManager.Instance, which is null before the level's manager exists. If the state
            // never comes, the loop simply ends.
            for (int frame = 0; frame < 150 && (GameManager.Instance == null || State != GameState.WaitingForStart); frame++)
                EngineStub.Engine.Step();
        }

        // Fourteen quick taps from the start: three sugar cubes, then the hot plate.
        static readonly string[] s_walkIntoHotPlate = Enumerable.Repeat(new[] { "tap", "wait 0.3" }, 14).SelectMany(x => x).ToArray();

        static GameState State { get { return GameManager.Instance.GameState; } }
        static PlayerCharacter Player { get { return PlayerCharacter.Instance; } }

        static bool Active(string name)
        {
            // Searches through Transforms and gives false for a missing name as well as for an
            // inactive object.
            GameObject go = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
            return go != null && go.activeInHierarchy;
        }

        [Fact]
        public void IntroPlaysAsCutsceneThenTapsWalkFasterAlongTheGround()
        {
            using (Session s = new Session())
            {
                s.Run("wait 3", "click LevelButton_Ep001Level001", "wait 0.5");
                Assert.Equal(GameState.InCutscene, State);
                Assert.True(Active("Letterbox"));
                UntilWaitingForStart();
                Assert.Equal(GameState.WaitingForStart, State);
                Assert.True(AudioManager.Instance.m_ambientSourcePrimary.isPlaying);
                Assert.True(AudioManager.Instance.m_musicSourcePrimary.isPlaying);

                s.Run("tap");
                Assert.Equal(GameState.Ingame, State);
                // A raised floor under the planted foot: the figure steps up onto it.
                Build.Box("Step", new Vector3(0f, -0.3f, 2f), new Vector3(8f, 1f, 8f), null, false, "Ground");
                // Skip(1) drops the first tap, already made above. Take(19) then runs wait, tap,
                // …, wait: 10 waits and 9 taps, 3 s in all.
                s.Run(s_walkIntoHotPlate.Skip(1).Take(19).ToArray());
                Assert.True(Player.transform.position.z > 2f);
                Assert.Equal(0.2f, Player.transform.position.y, 3);
                Assert.Equal(Player.m_maxRotationSpeed, Mathf.Abs(Player.RotationSpeed));
                Assert.False(Active("Letterbox"));
            }
        }

        [Fact]
        public void SwipeDashesAndTheCooldownRefills()
        {
            using (Session s = new Session())
            {
                Enter(s);
                // The dash goes along the swipe as the camera sees it, once the camera has settled.
                s.Run("wait 1", "tap", "swipe 0 300", "wait 0.5");
                Assert.True(Player.transform.position.z > 4f);
                Assert.True(Active("DashCooldownContent"));
                // Half a second into the cooldown the slider is expected between 0.1 and 0.3. 3.6
                // s later the cooldown is over and its panel hidden.
                Assert.InRange(Session.Find<UnityEngine.UI.Slider>("DashCooldownSlider").value, 0.1f, 0.3f);
                s.Run("wait 3.6");
                Assert.False(Active("DashCooldownContent"));

                // With the dash bought, the restarted level gives the shorter cooldown of 0.55.
                SaveData.SaveDashPurchased();
                s.Run("key Escape", "click PauseRestartButton", "wait 3");
                Assert.Equal(0.55f, Player.m_specialCooldown);
            }
        }

        [Fact]
        public void WalkCollectDieReviveWithScAndReachTheGoal()
        {
            using (Session s = new Session())
            {
                Enter(s);
                s.Run(s_walkIntoHotPlate);
                Assert.Equal(GameState.WaitingForRevive, State);
                // 200 SC from a fresh save plus the three sugar cubes gives 203.
                Assert.Equal(203, ResourceManager.CurrentSCAmount);
                Assert.False(string.IsNullOrEmpty(Session.TextOf("DeathCaption")));
                s.Run("wait 2");
                Assert.Equal("10", Session.TextOf("RevivePrice"));

                int plays = SaveData.GetLevelPlayCount();
                int sinceAds = GameManager.GameplaysSinceLoadForSkippableAds;
                s.Run("click ReviveSCButton");
                // The first revive costs 10: 203 - 10 = 193.
                Assert.Equal(193, ResourceManager.CurrentSCAmount);
                Assert.Equal(GameState.WaitingForStart, State);
                // Dash through the coffee cup and over the snail into the goal; the snail halves the speed.
                s.Run("tap", "swipe 0 300", "wait 1");
                Assert.Equal(130f, Mathf.Abs(Player.RotationSpeed));
                Assert.Equal(GameState.LevelEnd, State);
                Assert.Equal("Level completed!", Session.TextOf("LevelCompleted"));
                Assert.Equal("3/3", Session.TextOf("Mission2Count"));
                Assert.Equal("1/1", Session.TextOf("Mission3Count"));
                Assert.Equal(3, SaveData.GetLevelSaveData(s_level).StarsAchieved);
                // Finishing also unlocks the second level and counts one more play, both in the
                // save and in the ads counter.
                Assert.False(SaveData.GetLevelSaveData(LevelDefinitions.LevelDefinitionsDict["Ep001Level002"]).Locked);
                Assert.Equal(plays + 1, SaveData.GetLevelPlayCount());
                Assert.Equal(sinceAds + 1, GameManager.GameplaysSinceLoadForSkippableAds);

                s.Run("click GameOverAdButton", "wait 1");
                // The game-over ad pays 150: 193 + 150 = 343, and its button then hides.
                Assert.Equal(343, ResourceManager.CurrentSCAmount);
                Assert.False(Active("GameOverAdButton"));
                // The output of the "show" command must list the stars shown in the menu.
                Assert.Contains("Stars: 3", s.Run("click GameOverMenuButton", "wait 2", "show"));
            }
        }

        [Fact]
        public void SkipOrTimeoutLeadsToGameOverAndARestartIsFresh()
        {
            using (Session s = new Session())
            {
                Enter(s);
                s.Run(s_walkIntoHotPlate);
                // Skipping the revive leads to game over with no stars saved.
                s.Run("wait 2", "click ReviveSkipButton", "wait 1");
                Assert.Equal("Game over", Session.TextOf("LevelFailed"));
                Assert.Null(Session.TextOf("LevelCompleted"));
                Assert.Equal(0, SaveData.GetLevelSaveData(s_level).StarsAchieved);

                // A restart is fresh: the next death again offers a revive at 10. Without a
                // choice, the revive page closes into game over after 2 + 5.5 s.
                s.Run("click GameOverRestartButton", "wait 3", "tap");
                Assert.Equal(GameState.Ingame, State);
                Player.Die(PlayerCharacter.DeathCause.Hit);
                s.Run("wait 2");
                Assert.Equal("10", Session.TextOf("RevivePrice"));
                s.Run("wait 5.5");
                Assert.False(Active("ReviveContent"));
                Assert.Equal("Game over", Session.TextOf("LevelFailed"));
            }
        }

        [Fact]
        public void RevivePricesRiseTheButtonsWorkAgainAndTheOffersRunOut()
        {
            using (Session s = new Session())
            {
                Enter(s);
                string[] prices = { "10", "20", "30" };
                string[] buttons = { "ReviveSCButton", "ReviveAdButton", "ReviveSCButton" };
                for (int i = 0; i < 3; i++)
                {
                    // The ad revive is taken with 5 SC: the SC button is off then, and on again at the next opening.
                    int putAside = buttons[i] == "ReviveAdButton" ? ResourceManager.CurrentSCAmount - 5 : 0;
                    // Worked case: on the ad round SC is cut to 5, below the price of 20, so the
                    // SC button is off, and AddSC gives the set-aside amount back after the click.
                    // On SC rounds putAside is 0 and both calls change nothing.
                    ResourceManager.DeductSC(putAside);
                    s.Run("tap");
                    Player.Die(PlayerCharacter.DeathCause.Hit);
                    s.Run("wait 2");
                    Assert.Equal(prices[i], Session.TextOf("RevivePrice"));
                    Assert.Equal(putAside == 0, Session.Find<UnityEngine.UI.Button>("ReviveSCButton").interactable);
                    int sc = ResourceManager.CurrentSCAmount;
                    s.Run("click " + buttons[i]);
                    // An SC revive costs the shown price, while the ad revive costs nothing.
                    Assert.Equal(buttons[i] == "ReviveSCButton" ? sc - int.Parse(prices[i]) : sc, ResourceManager.CurrentSCAmount);
                    ResourceManager.AddSC(putAside);
                    s.Run("wait 0.5");
                    Assert.Equal(GameState.WaitingForStart, State);
                }

                // After three revives, a fourth death offers none and goes straight to game over.
                s.Run("tap");
                Player.Die(PlayerCharacter.DeathCause.Hit);
                s.Run("wait 2");
                Assert.False(Active("ReviveContent"));
                Assert.Equal("Game over", Session.TextOf("LevelFailed"));
            }
        }

        [Fact]
        public void PauseStopsTimeAndResumesRestartsOrLeaves()
        {
            using (Session s = new Session())
            {
                Enter(s);
                s.Run("tap", "key Escape");
                Assert.True(Active("PauseContent"));
                Vector3 at = Player.transform.position;
                s.Run("wait 1");
                // An unchanged position over 1 s shows time stopped while paused, and after resume
                // the player moves again.
                Assert.Equal(at, Player.transform.position);
                s.Run("click PauseResumeButton", "wait 0.5");
                Assert.False(Active("PauseContent"));
                Assert.NotEqual(at, Player.transform.position);

                s.Run("click PauseButton", "click PauseRestartButton", "wait 3");
                Assert.Equal(GameState.WaitingForStart, State);
                // The restart puts the player back near z 0 with time running at 1.
                Assert.InRange(Player.transform.position.z, -1f, 1f);
                Assert.Equal(1f, Time.timeScale);

                s.Run("click PauseButton", "click PauseMenuButton", "wait 2");
                Assert.Equal("MainMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                // Leaving for the menu clears the paused flag.
                Assert.False(GameManager.Paused);
            }
        }
    }
}
