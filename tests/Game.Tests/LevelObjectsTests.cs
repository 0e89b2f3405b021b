/*
 * Plays the second level through its menu button and checks its objects: the cup a dash breaks,
 * the bowl a gate takes, and the enemy whose attack a revive rewinds. It also checks the boss the
 * hammer beats and a revive wakes again, and the skip of the arena cutscene. Enter unlocks the
 * level in the save, starts it, taps once it waits for start, and hands the still-open Session to
 * the test. Walk, Mission, Go and Played read state by names and types. The timing of each
 * scripted wait and swipe places the player where the following assertions expect.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The level objects of Ep001Level002, played from the start through its level button.</summary>
    public class LevelObjectsTests
    {
        const string Scene = "Ep001Level002";

        /// <summary>The second level, unlocked as finishing the first leaves it, entered from the main menu.</summary>
        static Session Enter()
        {
            Session s = new Session();
            s.Run("wait 3");
            // The unlock is written to the save before the click, since a locked level's button
            // does not start it.
            SaveData.SaveLevelLocked(LevelDefinitions.LevelDefinitionsDict[Scene], false);
            s.Run("click LevelButton_" + Scene);
            // The first tap as soon as the intro ends, before the waiting figure turns away.
            for (int i = 0; i < 300 && (GameManager.Instance == null || GameManager.Instance.GameState != GameState.WaitingForStart); i++)
                s.Run("wait 0.03");
            // The loop above polls at most 300 times 0.03 s, about 9 s. If WaitingForStart never
            // comes, the tap still runs and the Ingame assertion fails.
            s.Run("tap");
            Assert.Equal(Scene, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Equal(GameState.Ingame, GameManager.Instance.GameState);
            // The Session is returned undisposed, and each test holds it in a using block.
            return s;
        }

        /// <summary>Steps along the course, one tap each 0.3 s.</summary>
        static string[] Walk(int steps)
        {
            // Two commands per step: Walk(8) gives 16 lines, 2.4 s of play with 8 taps.
            List<string> lines = new List<string>();
            for (int i = 0; i < steps; i++)
                lines.AddRange(new[] { "wait 0.3", "tap" });
            return lines.ToArray();
        }

        static MissionManager.MissionPair Mission(MissionType type)
        {
            // First throws if the level has no mission of that type.
            return MissionManager.Instance.CurrentMissions.First(m => m.InitialMission.Type == type);
        }

        static GameObject Go(string name)
        {
            // Gives null when nothing of that name is found, which the bowl test uses to check
            // that the bowl is gone.
            return Object.FindObjectsOfType<GameObject>().FirstOrDefault(g => g.name == name);
        }

        static bool Played(string clip)
        {
            // Checks only that some source has the clip assigned, not that it is still playing, so
            // a sound stays counted after it ends.
            return Object.FindObjectsOfType<AudioSource>().Any(a => a.clip != null && a.clip.name == clip);
        }

        [Fact]
        public void ADashBreaksTheCoffeeCupAndCountsTheDashMission()
        {
            using (Session s = Enter())
            {
                GameObject cup = Go("CoffeeCup");
                Assert.False(Mission(MissionType.Dash).Completed);
                // The camera has turned behind the player after the intro; the dash goes up the screen.
                s.Run("wait 2", "swipe 0 100", "wait 1");

                // The broken cup is deactivated, and its effect is expected loose at the scene
                // root with its particles running.
                Assert.False(cup.activeSelf);
                ExplosionEffect effect = Object.FindObjectOfType<ExplosionEffect>();
                Assert.Null(effect.transform.parent);
                Assert.True(effect.GetComponentInChildren<ParticleSystem>().isPlaying);
                Assert.True(Played("CoffeeCupBreak"));
                Assert.True(Mission(MissionType.Dash).Completed);
                // The completion must also reach the save, not only the in-level mission list.
                Assert.True(SaveData.IsMissionCompleted(GameManager.CurrentLevel, Mission(MissionType.Dash).InitialMission));
            }
        }

        [Fact]
        public void TheCarriedBowlIsTakenByTheGate()
        {
            using (Session s = Enter())
            {
                // Eight steps reach and pick up the bowl. Five more reach the gate, which takes
                // the bowl and sets its sign text.
                s.Run(Walk(8));
                Assert.True(PlayerCharacter.Instance.IsCarryingObject);
                Assert.Equal("SugarBowl", PlayerCharacter.Instance.CarryObject.name);
                // Walking into the cup without a dash leaves it whole.
                Assert.True(Go("CoffeeCup").activeSelf);
                Assert.Null(Session.TextOf("BowlGateSign"));

                s.Run(Walk(5));
                Assert.False(PlayerCharacter.Instance.IsCarryingObject);
                Assert.Null(Go("SugarBowl"));
                Assert.Equal("Sugar added", Session.TextOf("BowlGateSign"));
            }
        }

        [Fact]
        public void TheEnemyKillsThePlayerInItsRadiusAndTheReviveRewindsItsAttack()
        {
            using (Session s = Enter())
            {
                s.Run("wait 2", "swipe 0 -100", "wait 1");
                // The position after the backward dash is where the revive is expected to put the
                // player back, within 0.5.
                Vector3 landed = PlayerCharacter.Instance.transform.position;
                s.Run("wait 5");
                Assert.Equal(GameState.WaitingForRevive, GameManager.Instance.GameState);
                // One of the captions of a hit.
                Assert.Contains(Session.TextOf("DeathCaption"), new[] { "哎哟!", "为什么?!" });
                Animation enemy = Go("EnemyBody").GetComponent<Animation>();
                Assert.True(enemy.IsPlaying("EnemyAttack"));
                // The attack clip is past one second at death, and the revive must rewind it to
                // under 0.1 s.
                Assert.True(enemy["EnemyAttack"].time > 1f);

                s.Run("wait 1.7", "click ReviveSCButton");
                Assert.Equal(GameState.WaitingForStart, GameManager.Instance.GameState);
                Assert.True((PlayerCharacter.Instance.transform.position - landed).magnitude < 0.5f);
                Assert.True(enemy["EnemyAttack"].time < 0.1f);
            }
        }

        [Fact]
        public void TheHammerBeatsTheChasingBossInThreeHitsAndTheLoweredGoalCompletesTheLevel()
        {
            using (Session s = Enter())
            {
                Collider goal = Go("Goal").GetComponent<Collider>();
                HitpointData boss = Object.FindObjectOfType<HitpointData>();
                Vector3 home = boss.transform.position;
                // The goal collider starts disabled and is only enabled once the boss is dead.
                Assert.False(goal.enabled);

                // Through the arena's cutscene, which wakes the boss, then a dash onto the weight plate.
                s.Run(Walk(15));
                s.Run("wait 4.3", "swipe 0 100", "wait 1");
                // Hit count: the first dash onto the plate leaves 1 hitpoint, the second leaves 0
                // with the goal still off, and the third makes the boss dead. Death therefore
                // comes after reaching zero, not at it.
                Assert.Equal(1, boss.CurrentHitpoint);
                s.Run("wait 4");
                Vector3 player = PlayerCharacter.Instance.transform.position;
                // The boss must have closed at least 0.5 of distance on the player compared with
                // its starting point, which shows it is chasing.
                Assert.True((boss.transform.position - player).magnitude < (home - player).magnitude - 0.5f);

                s.Run("swipe 0 -100", "wait 4.5", "swipe 0 100", "wait 1");
                Assert.Equal(0, boss.CurrentHitpoint);
                Assert.False(goal.enabled);
                s.Run("wait 3.5", "swipe 0 -100", "wait 4.5", "swipe 0 100", "wait 2.5");
                Assert.True(boss.IsDead);
                Assert.True(Mission(MissionType.Defeat).Completed);
                Assert.True(goal.enabled);
                // The goal lift lowers while the game stays Ingame. The final dash then ends the
                // level with 2 stars.
                Assert.True(Go("GoalLift").GetComponent<Animation>().IsPlaying("LowerDown"));
                Assert.Equal(GameState.Ingame, GameManager.Instance.GameState);

                s.Run("wait 2", "swipe 0 100", "wait 2");
                Assert.Equal(GameState.LevelEnd, GameManager.Instance.GameState);
                Assert.True(Mission(MissionType.FinishLevel).Completed);
                Assert.Equal(2, SaveData.GetLevelSaveData(GameManager.CurrentLevel).StarsAchieved);
            }
        }

        [Fact]
        public void ABossKilledWhileStillReelingFromAHitStaysDead()
        {
            using (Session s = Enter())
            {
                s.Run(Walk(15));
                s.Run("wait 4.3");
                EnemyFollower boss = Object.FindObjectOfType<EnemyFollower>();
                Assert.True(boss.IsChasing);
                // The hammer's three hits, the last before the others' delay is over.
                boss.GetHit();
                boss.GetHit();
                boss.GetHit();
                s.Run("wait 3");
                // Death is read from the follower's own hitpoint data, the same kind the hammer
                // test reads through HitpointData.
                Assert.True(boss.m_hitpointData.IsDead);
                Assert.False(boss.IsChasing);
            }
        }

        [Fact]
        public void AfterARevivePassingTheArenaTriggerWakesTheBossAgain()
        {
            using (Session s = Enter())
            {
                s.Run(Walk(15));
                s.Run("wait 4.3");
                Animation boss = Object.FindObjectOfType<HitpointData>().GetComponent<Animation>();
                // The intro clip has ended before the death, so the later IsPlaying check shows
                // that it restarted.
                Assert.False(boss.IsPlaying("BossIntro"));
                // A fall (a hit would tumble the body at random).
                PlayerCharacter.Instance.Die(PlayerCharacter.DeathCause.NotOnGround);
                s.Run("wait 2", "click ReviveSCButton", "wait 1");

                // The revive put the player back before the trigger; a dash crosses it again.
                s.Run("tap", "wait 0.3", "swipe 0 100", "wait 0.3");
                // Crossing the trigger again enters InCutscene and replays the boss intro.
                Assert.Equal(GameState.InCutscene, GameManager.Instance.GameState);
                Assert.True(boss.IsPlaying("BossIntro"));
            }
        }

        [Fact]
        public void TheArenaCutsceneIsSkippedByATapAfterHalfASecondAndKeepsItsSoundsQuiet()
        {
            using (Session s = Enter())
            {
                s.Run(Walk(15));
                s.Run("wait 0.3");
                Assert.Equal(GameState.InCutscene, GameManager.Instance.GameState);
                Assert.True(Played("BossRoar"));
                // A tap within the first half second is ignored, and time scale stays 1.
                s.Run("tap");
                Assert.Equal(1f, Time.timeScale);

                s.Run("wait 0.5", "tap");
                // After half a second a tap fast-forwards at time scale 5 and sets the static
                // Skipped flag. Both are reset when the cutscene ends.
                Assert.Equal(5f, Time.timeScale);
                Assert.True(TriggerEvent.Skipped);
                // The sequence's second event comes during the fast-forward, without its sound.
                s.Run("wait 0.3");
                Assert.Equal(GameState.InCutscene, GameManager.Instance.GameState);
                Assert.False(Played("BossShout"));
                s.Run("wait 0.5");
                Assert.Equal(GameState.Ingame, GameManager.Instance.GameState);
                Assert.Equal(1f, Time.timeScale);
                Assert.False(TriggerEvent.Skipped);
            }
        }
    }
}
