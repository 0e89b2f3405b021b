/*
 * Drives racing mode through a scripted Session, then checks the game's singletons, save data and
 * on-screen text looked up by object name. Session.Run takes commands such as "wait", "click",
 * "down" and "up". ToTrack is the shared path from a new session to the first track's countdown
 * popup. WaitUntil polls a condition between short waits, so the driving tests can wait for laps,
 * falls and the finish without fixed delays. Each test disposes its Session through using.
 */
using EngineStub;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The racing menu and a race on the first track, through the start.</summary>
    public class RacingTests
    {
        /// <summary>
        /// The scene name is used three ways: as the key into LevelDefinitionsDict, as the suffix
        /// of the level button's name, and as the expected Engine.ActiveScene.
        /// </summary>
        const string Track = "RacingEp001Level001";
        /// <summary>
        /// This is resolved once, when the class loads. Tests compare GameManager.CurrentLevel to
        /// it with Assert.Same, so the game must hold this very dictionary instance.
        /// </summary>
        static readonly LevelDefinition s_track = LevelDefinitions.LevelDefinitionsDict[Track];
        /// <summary>
        /// A property rather than a field, so RacingEPDefs[0] is read again on every use.
        /// </summary>
        static EpisodeDefinition Episode1 { get { return EpisodeDefinitions.RacingEPDefs[0]; } }

        /// <summary>
        /// A missing object counts as inactive instead of causing a null dereference.
        /// </summary>
        static bool Active(string name)
        {
            GameObject go = GameObject.Find(name);
            return go != null && go.activeInHierarchy;
        }

        /// <summary>A fresh start with 50 SC more than the first episode's price, at the track's countdown popup.</summary>
        static Session ToTrack(string prefs = null)
        {
            Session session = new Session(prefs);
            // The menu gets two seconds before the lock is read and any button is clicked.
            session.Run("wait 2");
            // With 0 stars the price is 250, so 200 + 100 = 300, and paying leaves 50. SC is added
            // only while the episode is still locked, so a session where it is already unlocked is
            // not topped up.
            if (SaveData.GetEpisodeSaveData(Episode1).Locked)
                ResourceManager.AddSC(100);
            // The level button is clicked only after the unlock, because the episode's level
            // content becomes active only once the episode is unlocked.
            session.Run("click ButtonRacing", "wait 1", "click UnlockRacingEp1", "click LevelButton_" + Track, "wait 3");
            return session;
        }

        [Fact]
        public void MenuPagesEpisodesUnlocksWithScOrOpensTheStoreAndPlaysTheTrack()
        {
            using (Session session = new Session())
            {
                session.Run("wait 2", "click ButtonRacing", "wait 1");
                Assert.True(Active("RacingMenuContent"));
                Assert.True(Active("RacingArrowRight"));
                // On the first page only the right arrow is shown.
                Assert.False(Active("RacingArrowLeft"));
                session.Run("click RacingArrowRight", "wait 0.5");
                // CurrentScreen counts from 0, so one page to the right gives 1.
                Assert.Equal(1, RacingMenu.Instance.ScrollSnap.CurrentScreen());

                // 0 stars of 10: 250 SC, more than the 200 of a first launch: the store opens.
                Assert.Equal("0", Session.TextOf("RacingEp1Stars"));
                Assert.Equal("250", Session.TextOf("RacingEp1Price"));
                Assert.True(Active("RacingEp2Locked"));
                session.Run("click UnlockRacingEp1", "wait 0.5");
                // The purchase fails: the store opens, the balance stays at 200 and the episode
                // stays locked.
                Assert.True(InAppPurchasePage.Instance.m_content.activeSelf);
                Assert.Equal(200, ResourceManager.CurrentSCAmount);
                Assert.True(SaveData.GetEpisodeSaveData(Episode1).Locked);

                // 200 + 50 is exactly the 250 price, so after paying the balance reaches 0.
                ResourceManager.AddSC(50);
                session.Run("click UnlockRacingEp1", "wait 0.5");
                Assert.Equal(0, ResourceManager.CurrentSCAmount);
                Assert.False(SaveData.GetEpisodeSaveData(Episode1).Locked);
                Assert.True(Active("RacingEp1LevelContent"));
                Assert.Equal("750", Session.TextOf("RacingEp2Price"));

                session.Run("click LevelButton_" + Track, "wait 3");
                Assert.Equal(Track, Engine.ActiveScene);
                Assert.Same(s_track, GameManager.CurrentLevel);
            }
        }

        [Fact]
        public void StarsLowerThePriceAndEnoughStarsUnlockTheEpisode()
        {
            using (Session session = new Session())
            {
                // Completing every mission of one story level gives 3 stars. The price falls from
                // 250 to 175, which is 75 less, or 25 SC for each of those stars.
                LevelDefinition story = LevelDefinitions.LevelDefinitionsDict["Ep001Level001"];
                foreach (MissionDefinition mission in story.Missions)
                    SaveData.SaveLevelMissionCompleted(story, mission);
                session.Run("wait 2", "click ButtonRacing", "wait 1");
                Assert.Equal("3", Session.TextOf("RacingEp1Stars"));
                Assert.Equal("175", Session.TextOf("RacingEp1Price"));

                // Missions from three more story levels push the star count to the unlock
                // threshold.
                foreach (string scene in new[] { "Ep001Level002", "Ep001Level003", "Ep001Level004" })
                {
                    LevelDefinition level = LevelDefinitions.LevelDefinitionsDict[scene];
                    foreach (MissionDefinition mission in level.Missions)
                        SaveData.SaveLevelMissionCompleted(level, mission);
                }
                // The menu is already open, so the locks are checked again by hand.
                RacingMenu.Instance.CheckLocks();
                session.Run("wait 0.5");
                Assert.False(SaveData.GetEpisodeSaveData(Episode1).Locked);
                Assert.True(Active("RacingEp1LevelContent"));
                // The balance is still 200, so unlocking by stars costs no SC.
                Assert.Equal(200, ResourceManager.CurrentSCAmount);
            }
        }

        [Fact]
        public void CountdownShowsNoBestYetAndStartsTheRaceAfterThreeTwoOne()
        {
            using (Session session = ToTrack())
            {
                // With no best saved yet, both texts show "-".
                Assert.Equal("-", Session.TextOf("BestTimeText"));
                Assert.Equal("-", Session.TextOf("BestScoreText"));
                // The AI car's position is recorded before the start so the test can show that it
                // moves only after the countdown.
                Vector3 ai = Object.FindObjectOfType<AICar>().transform.position;
                session.Run("click StartRace", "wait 1.5");
                // At 1.5 seconds the countdown shows "2", the state is not Ingame yet and the
                // timer has not started.
                Assert.Equal("2", Session.TextOf("CountdownText"));
                Assert.NotEqual(GameState.Ingame, GameManager.Instance.GameState);
                Assert.Equal(0f, GameManager.Instance.PlayTimer);

                // At 3.5 seconds the countdown is over: the state is Ingame, the timer is running
                // and both cars are moving.
                session.Run("wait 2");
                Assert.Equal(GameState.Ingame, GameManager.Instance.GameState);
                Assert.True(GameManager.Instance.PlayTimer > 0f);
                Assert.NotEqual(ai, Object.FindObjectOfType<AICar>().transform.position);
                Assert.True(PlayerCar.Instance.GetComponent<Rigidbody>().velocity.magnitude > 1f);
            }
        }

        [Fact]
        public void HeldSteeringKeepsTheCarOnTheRingAndLettingGoFallsBackToTheRevivePoint()
        {
            using (Session session = ToTrack())
            {
                Transform car = PlayerCar.Instance.transform;
                session.Run("click StartRace", "down SteerLeft", "wait 5");
                // A y between 0.4 and 0.6 means the car is still on the track surface.
                Assert.InRange(car.position.y, 0.4f, 0.6f);
                Assert.True(car.position.z > 0f, "turned north");
                Assert.Equal("1/3", Session.TextOf("LapText"));
                Assert.Contains(Session.TextOf("RankText"), new[] { "1st", "2nd" });
                Assert.Equal(GameManager.Instance.Points.ToString(), Session.TextOf("PointsText"));
                // "0:0" means the timer is still under ten seconds.
                Assert.StartsWith("0:0", Session.TextOf("TimerText"));

                // Back over the goal line without the midpoint: no lap.
                car.position = new Vector3(-2f, 0.5f, -16f);
                car.rotation = Quaternion.LookRotation(Vector3.right);
                session.Run("wait 0.5");
                Assert.Equal(1, GameManager.Instance.Lap);

                // Releasing the other side keeps the steering; releasing the held one runs off the ring.
                session.Run("up SteerRight", "wait 0.3");
                Assert.InRange(car.position.y, 0.4f, 0.6f);
                session.Run("up SteerLeft");
                // The revive point is read before the fall, and the car is then expected within 1
                // unit of it.
                Vector3 revive = GameObject.Find("ReviveGoalPoint").transform.position;
                // The car has up to 3 seconds to drop below -1, then 2 more to be placed at the
                // revive point.
                Assert.True(WaitUntil(session, () => car.position.y < -1f, 3f), "fell off");
                Assert.True(WaitUntil(session, () => Vector3.Distance(car.position, revive) < 1f, 2f), car.position.ToString());
            }
        }

        [Fact]
        public void ThreeLapsFinishTheRaceSaveTheBestAndTheNextCountdownShowsIt()
        {
            using (Session session = ToTrack())
            {
                session.Run("click StartRace", "down SteerLeft");
                Assert.True(WaitUntil(session, () => GameManager.Instance.Points == 10500, 7f));
                Assert.Equal("+500", Session.TextOf("CaptionText"));
                session.Run("wait 1.5");
                // Points keep rising after the +500 caption, while the lap counter still shows the
                // first lap.
                Assert.Equal(10800, GameManager.Instance.Points);
                Assert.Equal("1/3", Session.TextOf("LapText"));
                Assert.True(WaitUntil(session, () => GameManager.Instance.Lap == 2, 3f));
                // This short wait lets LapText catch up with the new lap value.
                session.Run("wait 0.1");
                Assert.Equal("2/3", Session.TextOf("LapText"));

                Assert.True(WaitUntil(session, () => GameManager.Instance.Lap == 3, 6f));
                // A caption is expected on entering the third lap.
                Assert.Equal("最后一圈!", Session.TextOf("CaptionText"));
                Assert.True(WaitUntil(session, () => GameManager.Instance.GameState == GameState.LevelEnd, 6f));
                session.Run("wait 0.5");
                Assert.True(Active("RaceFinished"));
                Assert.False(Active("HudLaps"));
                Assert.False(Active("HudPoints"));
                SaveData.LevelSaveData saved = SaveData.GetLevelSaveData(s_track);
                // On the first finish, the saved bests are exactly this race's points and time.
                Assert.Equal(GameManager.Instance.Points, saved.BestScore);
                Assert.Equal(GameManager.Instance.PlayTimer, saved.BestTime);

                // Going back through the menu reopens the countdown popup, which now shows the
                // saved bests.
                session.Run("click GameOverMenu", "wait 3", "click ButtonRacing", "wait 1", "click LevelButton_" + Track, "wait 3");
                Assert.Equal(TimeFormat.GetTimeAsString(saved.BestTime, true, true, true), Session.TextOf("BestTimeText"));
                Assert.Equal(saved.BestScore.ToString(), Session.TextOf("BestScoreText"));
            }
        }

        /// <summary>
        /// The condition is checked before each 0.1-second wait and once more after the loop, so it
        /// returns at once if the condition already holds. With 3 seconds there are about 30 waits;
        /// float steps can add one more.
        /// </summary>
        static bool WaitUntil(Session session, System.Func<bool> done, float seconds)
        {
            for (float t = 0f; t < seconds; t += 0.1f)
            {
                if (done())
                    return true;
                session.Run("wait 0.1");
            }
            return done();
        }

        [Fact]
        public void OnlyABetterScoreOrTimeReplacesTheBest()
        {
            // No variable is needed here; the session only sets up the environment for the direct
            // save calls.
            using (new Session())
            {
                // The score and the time are kept as separate bests. 8000/50 is worse on both and
                // changes nothing. 9500/45 raises the score, but 45 is slower than 40, so the best
                // time stays 40.
                SaveData.SaveLevelData(s_track, 9000, 40f);
                SaveData.SaveLevelData(s_track, 8000, 50f);
                Assert.Equal(9000, SaveData.GetLevelSaveData(s_track).BestScore);
                Assert.Equal(40f, SaveData.GetLevelSaveData(s_track).BestTime);
                SaveData.SaveLevelData(s_track, 9500, 45f);
                Assert.Equal(9500, SaveData.GetLevelSaveData(s_track).BestScore);
                Assert.Equal(40f, SaveData.GetLevelSaveData(s_track).BestTime);
            }
        }
    }
}
