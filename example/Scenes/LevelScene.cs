/*
 * Register maps each story level's scene name to a builder that runs Basics and then Course when
 * the engine loads that scene. Basics creates the level root, its managers, ground, player, camera
 * rig with intro, goal and UI, and returns a Level record so other scenes can add objects; Course
 * places the first level's pickups and obstacles along +z. Every manager built here is set not to
 * persist across loads, so each load builds fresh ones.
 */
using EngineStub;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The story levels: the basics every level has (ground, player, camera rig with its intro, managers, goal,
    /// in-game UI) and the first level's course on top (sugar cubes, a hazard, a coffee cup, a snail).
    /// The level runs along +z from the player at the origin; the ground's top is at y = 0.
    /// </summary>
    public static partial class LevelScene
    {
        /// <summary>What a basic level holds, for scenes that add their own objects on top.</summary>
        public class Level
        {
            /// <summary>
            /// Basics and its helpers fill these fields; every object is under Root, and several
            /// are the same objects the managers hold in their own fields.
            /// </summary>
            public string Scene;
            public Transform Root;
            public GameObject Ground;
            public PlayerCharacter Player;
            public Rigidbody PlayerBody;
            public GameManager GameManager;
            public UserInput UserInput;
            public LevelData LevelData;
            public CameraEventSequence IntroSequence;
            public CameraManager CameraManager;
            public IngameCamera Camera;
            public MissionManager Missions;
            public PopupManager Popups;
            public AudioManager Audio;
            public TriggerEvent Goal;
            public ReportMission GoalMission;
            public Transform Canvas;
            public IngameUIManager UI;
            public RevivePage RevivePage;
            public PausePage PausePage;
            public GameOverPage GameOverPage;
            public IngameCurrencyHUD CurrencyHUD;
            public SpecialCooldownTimer DashCooldown;
        }

        /// <summary>
        /// The ground is centred at z = 18/2 - 2 = 7, so it runs from z -2 to 16, starting 2 units
        /// behind the player.
        /// </summary>
        public const float GroundLength = 18f;
        public const float GroundWidth = 8f;
        // The first step turns the figure left around the left leg; starting turned right keeps a steady
        // walk heading along +z.
        public const float StartYaw = 35f;

        public static void Register()
        {
            foreach (LevelDefinition level in LevelDefinitions.GetStoryLevelsAsList())
            {
                string scene = level.Scene;
                // Every story scene gets the same builder, so each one plays the first level's
                // course.
                Engine.RegisterScene(scene, () => Course(Basics(scene)));
            }
        }

        /// <summary>The first level's course: three sugar cubes, a hazard in the way, a coffee cup to dash through, a snail.</summary>
        static void Course(Level level)
        {
            // The course in z order: cubes at 2, 3.5 and 5, the hot plate at 7, the cup at 8.5,
            // the snail at 9.5, then the goal spanning 11 to 15. A y of 0.5 rests each 1-high box
            // on the ground top at 0.
            SugarCube(level, "SugarCube1", new Vector3(0f, 0.5f, 2f));
            SugarCube(level, "SugarCube2", new Vector3(0f, 0.5f, 3.5f));
            SugarCube(level, "SugarCube3", new Vector3(0f, 0.5f, 5f));
            // A trigger: walking past it does not stop the walk; only a dash breaks it.
            CoffeeCup(level, new Vector3(0f, 0.5f, 8.5f));
            Snail(level, "Snail", new Vector3(0f, 0.5f, 9.5f));
            // A hot plate in the way: once it has burnt the player, it is gone after the revive.
            Hazard(level, "HotPlate", new Vector3(0f, 0.5f, 7f), new Vector3(GroundWidth, 1f, 0.5f), PlayerCharacter.DeathCause.Burnt)
                .AddComponent<DestroyOnRevive>();
        }

        /// <summary>Builds the basics of a story level (ground, player, camera rig, managers, in-game UI).</summary>
        public static Level Basics(string scene)
        {
            Level level = new Level { Scene = scene };
            // The root is named after the scene, and every part of the level is parented under it.
            level.Root = Build.Go(scene).transform;
            Transform root = level.Root;

            level.GameManager = Build.Add<GameManager>("GameManager", root);
            level.GameManager.m_dontDestroyOnLoad = false;
            // UserInput shares the GameManager's object.
            level.UserInput = level.GameManager.gameObject.AddComponent<UserInput>();
            level.UserInput.m_dontDestroyOnLoad = false;
            level.Missions = Build.Add<MissionManager>("MissionManager", root);
            level.Missions.m_dontDestroyOnLoad = false;
            level.Missions.m_missionStarPrefab = Build.Prefab("MissionStar", go => go.AddComponent<MissionStar>());
            level.Popups = Build.Add<PopupManager>("PopupManager", root);
            // The EventSystem is what delivers pointer events to the UI buttons.
            Build.Add<EventSystem>("EventSystem", root);
            // The same AudioManager setup as the Init scene, parented under this level's root.
            level.Audio = InitScene.Audio(root);

            // A centre y of -0.5 and a height of 1 put the ground's top at y 0.
            level.Ground = Ground(level, "Ground", new Vector3(0f, -0.5f, GroundLength / 2f - 2f), new Vector3(GroundWidth, 1f, GroundLength));
            Player(level);
            CameraRig(level);
            // Goal captures the GameManager created above in its listener, so it must run after
            // that manager exists.
            Goal(level, new Vector3(0f, 0.5f, GroundLength - 5f));
            IngameUI(level);
            return level;
        }

        #region World

        public static GameObject Ground(Level level, string name, Vector3 center, Vector3 size, string tag = "Ground")
        {
            // The ground is solid, not a trigger, and tagged "Ground" unless another tag is given.
            return Build.Box(name, center, size, level.Root, false, tag);
        }

        public static GameObject Hazard(Level level, string name, Vector3 center, Vector3 size, PlayerCharacter.DeathCause cause)
        {
            // Hazards are triggers, so their DeathObject reacts to the player entering them
            // instead of blocking the player.
            GameObject go = Build.Box(name, center, size, level.Root, true);
            DeathObject death = go.AddComponent<DeathObject>();
            death.m_causeOfDeath = cause;
            death.m_audioOnDeath = Build.Sound(name + "Hit");
            death.m_cameraShakeValues = new CameraShakeValues(0.3f, 0.5f);
            return go;
        }

        public static Collectible SugarCube(Level level, string name, Vector3 position)
        {
            Collectible c = Pickup(level, name, position, Collectible.Type.SugarCube);
            // Only sugar cubes count toward a mission subtype; snails get none.
            c.m_missionObjectType = MissionSubType.Collectible_SugarCube;
            return c;
        }

        public static Collectible Snail(Level level, string name, Vector3 position)
        {
            return Pickup(level, name, position, Collectible.Type.Snail);
        }

        /// <summary>Breaks only under a dash, with an explosion; it is a story level's Dash mission object.</summary>
        public static void CoffeeCup(Level level, Vector3 position)
        {
            // The cup is a 1.5-wide trigger.
            GameObject cup = Build.Box("CoffeeCup", position, new Vector3(1.5f, 1f, 1f), level.Root, true);
            DestroyableObject destroyable = cup.AddComponent<DestroyableObject>();
            destroyable.m_type = DestroyableObject.DestroyType.OnlySpecial;
            destroyable.m_missionObjectType = MissionSubType.Dash_CoffeeCup;
            destroyable.m_destroyOnBreak = true;
            // The explosion is its own prefab, and the destroyable keeps the prefab's
            // ExplosionEffect component. The shards particle does not play on awake.
            destroyable.m_explosionEffectPrefab = Build.Prefab("CoffeeCupExplosion", go =>
            {
                go.AddComponent<ExplosionEffect>().m_explosionAudio = Build.Sound("CoffeeCupBreak");
                Build.Go("Shards", go.transform).AddComponent<ParticleSystem>().playOnAwake = false;
            }).GetComponent<ExplosionEffect>();
        }

        static Collectible Pickup(Level level, string name, Vector3 position, Collectible.Type type)
        {
            // Every pickup is a trigger box 2 wide, 1 high and 0.5 deep, with its own particle and
            // a one-entry collect sound list.
            GameObject go = Build.Box(name, position, new Vector3(2f, 1f, 0.5f), level.Root, true);
            Collectible c = go.AddComponent<Collectible>();
            c.m_type = type;
            c.m_collectParticle = Build.Go(name + "Particle", go.transform).AddComponent<ParticleSystem>();
            c.m_collectAudioClips = new AudioClipDataList { Sets = new[] { Build.Sound(name + "Collect") } };
            return c;
        }

        static void Player(Level level)
        {
            GameObject go = Build.Go("Player", level.Root, Vector3.zero);
            // The start yaw of 35 degrees is applied on top of the origin placement.
            go.transform.rotation = Quaternion.Euler(0f, StartYaw, 0f);
            level.PlayerBody = go.AddComponent<Rigidbody>();
            // A kinematic body is not moved by physics, so the player's motion comes from code.
            level.PlayerBody.isKinematic = true;
            CharacterAudioController audio = go.AddComponent<CharacterAudioController>();
            audio.AudioSet = new CharacterAudioSet
            {
                Steps = List("Step"),
                Bumps = List("Bump"),
                Dash = List("Dash"),
                DeathByFalling = Build.Sound("DeathByFalling"),
                DeathByBurnt = Build.Sound("DeathByBurnt"),
                DeathBySquished = Build.Sound("DeathBySquished"),
                DeathByCut = Build.Sound("DeathByCut"),
                DeathByDrown = Build.Sound("DeathByDrown"),
                DeathByHit = Build.Sound("DeathByHit")
            };
            PlayerCharacter player = go.AddComponent<PlayerCharacter>();
            player.m_dontDestroyOnLoad = false;
            // A linear bump curve from (0, 0) to (1, 1).
            player.m_bumpCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
            // The rotation speed tops out at 460. Each quick tap adds 30, and LevelData sets the
            // minimum at 230.
            player.m_maxRotationSpeed = 460f;
            player.m_rotationSpeedAddPerQuickTap = 30f;
            player.m_reviveParticle = Build.Go("ReviveParticle", go.transform).AddComponent<ParticleSystem>();
            player.m_randomAudioOnFootsteps = List("Footstep");
            level.Player = player;
        }

        static AudioClipDataList List(string name)
        {
            // A one-entry list holding a single silent sound with the given name.
            return new AudioClipDataList { Sets = new[] { Build.Sound(name) } };
        }

        static void CameraRig(Level level)
        {
            Transform root = level.Root;
            // The camera sits 4 up and 6 behind the start, pitched 25 degrees down.
            GameObject cam = Build.Go("IngameCamera", root, new Vector3(0f, 4f, -6f));
            cam.transform.rotation = Quaternion.Euler(25f, 0f, 0f);
            cam.AddComponent<Camera>();
            level.Camera = cam.AddComponent<IngameCamera>();
            level.CameraManager = Build.Add<CameraManager>("CameraManager", root);
            level.CameraManager.m_dontDestroyOnLoad = false;

            // The intro: one shot over the course, then the default camera behind the player.
            level.IntroSequence = Build.Add<CameraEventSequence>("IntroSequence", root);
            // The shot is 8 up at z 14, near the course's far end, yawed 180 degrees to look back
            // along -z, pitched 40 degrees down, and held for 1.5 s.
            GameObject shot = Build.Go("IntroShot", level.IntroSequence.transform, new Vector3(0f, 8f, GroundLength - 4f));
            shot.transform.rotation = Quaternion.Euler(40f, 180f, 0f);
            CameraEvent camEvent = shot.AddComponent<CameraEvent>();
            camEvent.m_camera = shot.AddComponent<Camera>();
            camEvent.m_duration = 1.5f;
            level.IntroSequence.m_sequence = new[] { camEvent };
            // After the sequence, the default camera setup on its own child object takes over.
            level.IntroSequence.m_endCameraSetup = Build.Go("IntroEnd", level.IntroSequence.transform).AddComponent<CameraSetup_Default>();

            level.LevelData = Build.Add<LevelData>("LevelData", root);
            level.LevelData.m_dontDestroyOnLoad = false;
            // The level starts by playing the intro sequence at normal camera speed and time
            // scale.
            level.LevelData.StartCameraEventSequence = level.IntroSequence;
            level.LevelData.StartCameraSpeed = 1f;
            level.LevelData.TimeScale = 1f;
            level.LevelData.RotationSpeedMinimum = 230f;
            // Silent clips with lengths of 1 s for the start cue, 10 s for ambience and 30 s for
            // music.
            level.LevelData.LevelStartClip = Build.Sound("LevelStart", 1f);
            level.LevelData.BackgroundAmbient = Build.Sound("Ambience", 10f);
            level.LevelData.BackgroundTrack = Build.Sound("Music", 30f);
        }

        static void Goal(Level level, Vector3 position)
        {
            // The goal is a trigger 8 wide and 4 deep at z 13, covering 11 to 15, inside the
            // ground's end at 16.
            GameObject go = Build.Box("Goal", position, new Vector3(GroundWidth, 1f, 4f), level.Root, true);
            level.GoalMission = go.AddComponent<ReportMission>();
            level.GoalMission.m_missionType = MissionType.FinishLevel;
            level.GoalMission.m_count = 1;
            level.Goal = go.AddComponent<TriggerEvent>();
            EventTrigger.TriggerEvent finish = new EventTrigger.TriggerEvent();
            // The lambdas capture these locals, so they keep calling these objects even if the
            // Level fields change later.
            ReportMission report = level.GoalMission;
            GameManager manager = level.GameManager;
            // Listeners run in the order they were added, so mission progress is reported before
            // the level is marked completed.
            finish.AddListener(data => report.ReportProgress());
            finish.AddListener(data => manager.OnLevelCompleted());
            level.Goal.m_customEvents = new[] { finish };
        }

        #endregion
    }
}
