/*
 * Builds every racing level scene in code. Register hands BuildTrack to the engine for each racing
 * level's scene. BuildTrack then creates, in order, the scene managers, the camera rig with its
 * intro sequence, the ground ring and triggers, the closed track spline, both cars and the in-game
 * UI. Helpers place things by angle on circular lanes through OnLane and RingForward, so track
 * pieces, revive points, the spline and the AI waypoints share one angle scheme. The spline is
 * built before the cars because both cars take it for their SplineProjector. The arrows' fade made
 * for the steering UI is handed on to the prewarm screen.
 */
using Dreamteck.Splines;
using EngineStub;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The racing tracks (one scene per level of the racing episodes), all on the same layout: a square ring of
    /// ground around a hole (outer half width 23, inner 9) above a death zone. The player car starts just behind
    /// the goal line on the south side heading east; held left steering drives it round the ring counterclockwise
    /// (a circle of about 16 at full speed, a lap in about 5 seconds); letting go runs it off the ground. Midpoint on the north side, one AI car
    /// on an inner lane of waypoints, two score objects, revive points at the goal and the midpoint.
    /// </summary>
    public static class RacingScene
    {
        /// <summary>
        /// Radius of the player's lane and of the spline, and the distance of each ground side's
        /// centre line from the origin: 16 lies midway between the inner half width 9 and the outer
        /// 23.
        /// </summary>
        const float Lane = 16f;
        /// <summary>
        /// Radius of the AI's lane, 3.5 inside Lane; the AI's start and waypoints use it, while its
        /// SplineProjector still projects onto the spline built at radius Lane.
        /// </summary>
        const float AILane = 12.5f;

        public static void Register()
        {
            // Every level of every racing episode gets the same builder, and BuildTrack takes no
            // level argument, so all racing levels build identical tracks.
            foreach (EpisodeDefinition episode in EpisodeDefinitions.RacingEPDefs)
            {
                foreach (LevelDefinition level in LevelDefinitions.GetLevelDefinitionsFromEpisode(episode))
                    Engine.RegisterScene(level.Scene, BuildTrack);
            }
        }

        /// <summary>A point of a lane at an angle (degrees, 0 east, 90 north) and the heading round the ring there.</summary>
        static Vector3 OnLane(float radius, float degrees, float y = 0.5f)
        {
            // Worked case: radius 16 at -90 degrees gives (0, y, -16), the middle of the south
            // side. The default y of 0.5 is half the height of a 1-high car box resting on ground
            // whose top is at 0.
            float a = degrees * Mathf.Deg2Rad;
            return new Vector3(radius * Mathf.Cos(a), y, radius * Mathf.Sin(a));
        }

        static void BuildTrack()
        {
            // Managers of a level scene.
            Build.Add<GameManager>("GameManager").m_dontDestroyOnLoad = false;
            // Kept in a local because the intro camera sequence is assigned to it further down.
            // Each scene manager here has m_dontDestroyOnLoad cleared; PopupManager and
            // EventSystem keep their defaults.
            LevelData levelData = Build.Add<LevelData>("LevelData");
            levelData.m_dontDestroyOnLoad = false;
            Build.Add<RacingLevelData>("RacingLevelData").m_dontDestroyOnLoad = false;
            Build.Add<MissionManager>("MissionManager").m_dontDestroyOnLoad = false;
            Build.Add<UserInput>("UserInput").m_dontDestroyOnLoad = false;
            InitScene.Audio(null);
            Build.Add<PopupManager>("PopupManager");
            Build.Add<EventSystem>("EventSystem");

            // Camera rig: the in-game camera, a short intro shot ending in the default follow camera.
            GameObject camera = Build.Go("IngameCamera", null, new Vector3(0f, 12f, -34f));
            // Pitched 25 degrees down from 12 up and 34 south of centre, its centre line meets the
            // ground about 12 / tan 25 ≈ 25.7 ahead, near z = -8, the inner edge of the south
            // side.
            camera.transform.rotation = Quaternion.Euler(25f, 0f, 0f);
            camera.AddComponent<Camera>();
            camera.AddComponent<IngameCamera>();
            Build.Add<CameraManager>("CameraManager").m_dontDestroyOnLoad = false;
            CameraEventSequence intro = Build.Add<CameraEventSequence>("IntroSequence");
            intro.m_letterbox = false;
            CameraEvent shot = Build.Add<CameraEvent>("IntroShot", intro.transform);
            shot.m_duration = 0.5f;
            shot.m_camera = Build.Go("IntroCamera", shot.transform, new Vector3(0f, 20f, -40f)).AddComponent<Camera>();
            // m_sequence lists the shots in play order; here it holds only the single 0.5 second
            // shot.
            intro.m_sequence = new[] { shot };
            intro.m_endCameraSetup = Build.Add<CameraSetup>("DefaultCameraSetup", intro.transform);
            // Links the sequence to the level; without this assignment nothing built here refers
            // to the intro.
            levelData.StartCameraEventSequence = intro;

            // The track: ground ring, death zone, spline, goal, midpoint, revive points, score objects.
            Build.Box("GroundSouth", new Vector3(0f, -0.5f, -Lane), new Vector3(46f, 1f, 14f));
            // North and south are 46 by 14, covering x -23 to 23 and |z| 9 to 23. West and east
            // are 14 by 18, covering |x| 9 to 23 for |z| up to 9, so the four boxes meet without
            // overlapping. All tops sit at y = 0.
            Build.Box("GroundNorth", new Vector3(0f, -0.5f, Lane), new Vector3(46f, 1f, 14f));
            Build.Box("GroundWest", new Vector3(-Lane, -0.5f, 0f), new Vector3(14f, 1f, 18f));
            Build.Box("GroundEast", new Vector3(Lane, -0.5f, 0f), new Vector3(14f, 1f, 18f));
            // One wide slab 10 below the track catches whatever leaves the ring, whether over the
            // outer edge or through the 18 by 18 hole.
            Build.Box("DeathZone", new Vector3(0f, -10f, 0f), new Vector3(200f, 2f, 200f), null, true).AddComponent<RacingDeathTrigger>();

            SplineComputer spline = Build.Add<SplineComputer>("TrackSpline");
            // Twelve points 30 degrees apart on the Lane circle at ground height, starting at -90
            // (south, at the goal) and running counterclockwise: -90, -60, up to 240.
            SplinePoint[] points = new SplinePoint[12];
            for (int i = 0; i < points.Length; i++)
                points[i] = new SplinePoint(OnLane(Lane, -90f + i * 30f, 0f));
            spline.SetPoints(points);
            // Joins the 240 point back to the first, so the track has no open end at the goal.
            spline.Close();

            // The goal spans the south side's whole 14 depth at x = 0, 2 ahead of the player's
            // start at x = -2.
            Build.Box("Goal", new Vector3(0f, 1f, -Lane), new Vector3(1f, 3f, 14f), null, true).AddComponent<RacingGoalTrigger>().m_type = RacingGoalTrigger.Type.Goal;
            // The midpoint mirrors the goal on the north side, halfway round the ring.
            Build.Box("Midpoint", new Vector3(0f, 1f, Lane), new Vector3(1f, 3f, 14f), null, true).AddComponent<RacingGoalTrigger>().m_type = RacingGoalTrigger.Type.Midpoint;
            // Only these two angles suit RevivePoint, because its trigger box is not turned to the
            // track.
            RevivePoint("ReviveGoal", -90f);
            RevivePoint("ReviveMidpoint", 90f);
            // North covers x -7 to -1 and z 12.5 to 18.5, around the lane at z = 16. West covers x
            // -22.5 to -16.5, just outside the lane at x = -16, so a car on that line reaches it
            // only with its 0.75 half width.
            ScoreObject("ScoreObjectNorth", new Vector3(-4f, 1f, 15.5f), 500);
            ScoreObject("ScoreObjectWest", new Vector3(-19.5f, 1f, 0f), 300);

            // The cars.
            PlayerCar(spline);
            AICar(spline);

            IngameUI();
        }

        static void RevivePoint(string name, float degrees)
        {
            // Placed 3 ahead in the driving direction, so on the south side the trigger covers x 2
            // to 4, clear of the goal box at x -0.5 to 0.5. The box is not rotated: its 14 along z
            // spans the track only on the south and north sides.
            GameObject trigger = Build.Box(name, OnLane(Lane, degrees, 1f) + RingForward(degrees) * 3f, new Vector3(2f, 3f, 14f), null, true);
            TriggerSaveRevivePoint save = trigger.AddComponent<TriggerSaveRevivePoint>();
            save.m_revivePoint = Build.Go(name + "Point", trigger.transform).transform;
            // The point sits at car height 0.5 and faces the driving direction. Worked cases: -90
            // gives (3, 0.5, -16) facing east; 90 gives (-3, 0.5, 16) facing west.
            save.m_revivePoint.position = OnLane(Lane, degrees) + RingForward(degrees) * 3f;
            save.m_revivePoint.rotation = Quaternion.LookRotation(RingForward(degrees));
        }

        /// <summary>The counterclockwise direction round the ring at an angle.</summary>
        static Vector3 RingForward(float degrees)
        {
            float a = degrees * Mathf.Deg2Rad;
            // Unit length because sin² + cos² = 1. At -90 this is (1, 0, 0), east along the south
            // side; at 90 it is (-1, 0, 0), west along the north side.
            return new Vector3(-Mathf.Sin(a), 0f, Mathf.Cos(a));
        }

        static void ScoreObject(string name, Vector3 position, int points)
        {
            RacingScoreObject score = Build.Box(name, position, new Vector3(6f, 2f, 6f), null, true).AddComponent<RacingScoreObject>();
            score.m_type = RacingScoreObject.Type.Destroy;
            score.m_points = points;
            score.m_scoreAudio = Build.Sound("Score");
            // Each score object gets its own explosion prefab, named after the object, carrying an
            // ExplosionEffect with its sound.
            score.m_explosionEffectPrefab = Build.Prefab(name + "Explosion", go => go.AddComponent<ExplosionEffect>().m_explosionAudio = Build.Sound("Explosion")).GetComponent<ExplosionEffect>();
        }

        static Car CarBody(GameObject go, SplineComputer spline, float maxSpeed)
        {
            Car car = go.AddComponent<Car>();
            car.Acceleration = 40f;
            car.MaxSpeed = maxSpeed;
            car.TurnAcc = 720f;
            // The turning circle of about 16 described above matches 20 divided by 72 degrees in
            // radians (≈ 1.257), about 15.9. Changing MaxSpeed or TurnMaxSpeed therefore changes
            // how well held steering keeps to the lane.
            car.TurnMaxSpeed = 72f;
            car.DownForce = 5f;
            car.WheelAngle = 20f;
            car.m_pitchMinMax = new Vector2(0.5f, 1.5f);
            car.m_engineAudio = Build.Sound("Engine", 2f);
            // Both cars project onto this one spline, so their progress is measured on the same
            // scale, although the AI drives the inner lane.
            car.m_spline = go.AddComponent<SplineProjector>();
            car.m_spline.spline = spline;
            return car;
        }

        static void PlayerCar(SplineComputer spline)
        {
            GameObject go = Build.Box("PlayerCar", new Vector3(-2f, 0.5f, -Lane), new Vector3(1.5f, 1f, 1.5f), null, false, "Player");
            // Facing +x, east, which is RingForward(-90), the counterclockwise direction on the
            // south side.
            go.transform.rotation = Quaternion.LookRotation(Vector3.right);
            go.AddComponent<Rigidbody>();
            go.AddComponent<PlayerCar>().m_dontDestroyOnLoad = false;
            // MaxSpeed 20, against 12 for the AI.
            CarBody(go, spline, 20f);
            // Offsets are taken relative to the car: ±0.7 sideways, just inside its 0.75 half
            // width, ±0.6 front and back, and 0.3 below its centre.
            Wheel(go.transform, "WheelFrontLeft", new Vector3(-0.7f, -0.3f, 0.6f), CarWheel.Position.Front);
            Wheel(go.transform, "WheelFrontRight", new Vector3(0.7f, -0.3f, 0.6f), CarWheel.Position.Front);
            Wheel(go.transform, "WheelRearLeft", new Vector3(-0.7f, -0.3f, -0.6f), CarWheel.Position.Rear);
            Wheel(go.transform, "WheelRearRight", new Vector3(0.7f, -0.3f, -0.6f), CarWheel.Position.Rear);

            // The driver: the player's character, riding the car (racing takes away its body and colliders).
            GameObject driver = Build.Go("Driver", go.transform, new Vector3(0f, 0.5f, 0f));
            driver.AddComponent<Rigidbody>();
            driver.AddComponent<PlayerCharacter>().m_dontDestroyOnLoad = false;
        }

        static void Wheel(Transform car, string name, Vector3 position, CarWheel.Position side)
        {
            CarWheel wheel = Build.Go(name, car, position).AddComponent<CarWheel>();
            wheel.m_position = side;
            // The wheel turns its own transform, so the Tire child, which carries the renderer,
            // turns with it.
            wheel.m_rotateParent = wheel.transform;
            Build.Go("Tire", wheel.transform).AddComponent<MeshRenderer>();
        }

        static void AICar(SplineComputer spline)
        {
            // Worked case: OnLane(12.5, -90) is (0, 0.5, -12.5); two to the west gives (-2, 0.5,
            // -12.5), level with the player's start and 3.5 nearer the centre.
            GameObject go = Build.Box("AICar", OnLane(AILane, -90f) + Vector3.left * 2f, new Vector3(1.5f, 1f, 1.5f), null, true, "AICar");
            go.transform.rotation = Quaternion.LookRotation(Vector3.right);
            // The agent's speed of 12 matches the MaxSpeed of 12 given to CarBody below.
            go.AddComponent<NavMeshAgent>().speed = 12f;
            go.AddComponent<Rigidbody>();
            AICar ai = go.AddComponent<AICar>();
            ai.m_delayBeforeStart = 0.3f;
            ai.m_slowDownRadius = 40f;
            CarBody(go, spline, 12f);

            // A separate root object, not a child of the car, so the waypoints stay put while the
            // car moves.
            GameObject route = Build.Go("AIWaypoints");
            ai.m_waypoints = new AIWaypoint[12];
            for (int i = 0; i < ai.m_waypoints.Length; i++)
                ai.m_waypoints[i] = Build.Go("AIWaypoint" + i, route.transform, OnLane(AILane, -60f + i * 30f)).AddComponent<AIWaypoint>();
        }

        #region In-game UI

        static void IngameUI()
        {
            Transform canvas = Build.Add<Canvas>("IngameCanvas").transform;
            IngameUIManager ui = canvas.gameObject.AddComponent<IngameUIManager>();
            ui.m_dontDestroyOnLoad = false;

            // Steering areas, one each side of the screen.
            Build.Image("SteerLeft", canvas).gameObject.AddComponent<ImageInput>().m_direction = Direction.Left;
            Build.Image("SteerRight", canvas).gameObject.AddComponent<ImageInput>().m_direction = Direction.Right;
            ColorFadeEffect arrowsFade = Fade(Build.Image("SteerArrows", canvas).gameObject);
            // The fade works on the arrows' own Image; the same effect is handed to Prewarm below.
            arrowsFade.m_images = new[] { arrowsFade.GetComponent<Image>() };

            ui.m_racingHUD = RacingHud(canvas);

            // Caption of score objects and of the final lap.
            DeathCauseEffect caption = Build.Ui("Caption", canvas).AddComponent<DeathCauseEffect>();
            caption.m_content = Build.Ui("CaptionContent", caption.transform, false);
            caption.m_animator = Build.Animation(caption.m_content, Build.Anim("CaptionPop", 1f));
            caption.m_texts = new[] { Build.Text("CaptionText", caption.m_content.transform) };
            ui.m_deathCauseEffect = caption;

            IngameCurrencyHUD currency = Build.Ui("CurrencyHUD", canvas).AddComponent<IngameCurrencyHUD>();
            currency.m_scContent = Build.Ui("CurrencyContent", currency.transform);
            currency.m_scAmountText = Build.Text("CurrencyAmount", currency.m_scContent.transform);
            currency.m_moreButton = Build.Ui("CurrencyMore", currency.transform);
            currency.m_iapStoreInputArea = Build.Ui("CurrencyStoreArea", currency.transform);
            ui.m_currencyHUD = currency;

            GameOverPage gameOver = Build.Ui("GameOverPage", canvas).AddComponent<GameOverPage>();
            gameOver.m_content = Build.Ui("GameOverContent", gameOver.transform, false);
            // The finished view is the "Finish!" text's object; the failed view is an empty UI
            // object.
            gameOver.m_completedContent = Build.Text("RaceFinished", gameOver.m_content.transform, "Finish!").gameObject;
            gameOver.m_failedContent = Build.Ui("RaceFailed", gameOver.m_content.transform);
            gameOver.m_rewardedAdButton = Build.Ui("GameOverRewardedAd", gameOver.m_content.transform);
            gameOver.m_screenshot = Build.Image("GameOverScreenshot", gameOver.m_content.transform);
            // Restart and GoToMenus are bound directly as the buttons' listeners.
            Build.Button("GameOverRestart", gameOver.m_content.transform, gameOver.Restart);
            Build.Button("GameOverMenu", gameOver.m_content.transform, gameOver.GoToMenus);
            ui.m_gameOverPage = gameOver;

            // Runs last, so the arrows' fade already exists when it is passed in.
            Prewarm(canvas, arrowsFade);
        }

        static RacingHUD RacingHud(Transform canvas)
        {
            RacingHUD hud = Build.Ui("RacingHUD", canvas).AddComponent<RacingHUD>();
            hud.m_content = Build.Ui("RacingHUDContent", hud.transform);
            hud.m_contentRegular = Build.Ui("RacingHUDRegular", hud.m_content.transform);
            // The challenge variant is created empty; all four counters below go under the regular
            // one.
            hud.m_contentChallenge = Build.Ui("RacingHUDChallenge", hud.m_content.transform, false);
            Transform regular = hud.m_contentRegular.transform;
            hud.m_contentPoints = Build.Ui("HudPoints", regular);
            hud.m_pointsText = Build.Text("PointsText", hud.m_contentPoints.transform);
            hud.m_pointsAnimator = Build.Animation(hud.m_contentPoints, Build.Anim("PointsPop", 0.3f));
            hud.m_contentTimer = Build.Ui("HudTimer", regular);
            hud.m_timerTexts = new[] { Build.Text("TimerText", hud.m_contentTimer.transform) };
            hud.m_contentLaps = Build.Ui("HudLaps", regular);
            hud.m_lapTexts = new[] { Build.Text("LapText", hud.m_contentLaps.transform) };
            hud.m_lapsAnimator = Build.Animation(hud.m_contentLaps, Build.Anim("LapPop", 0.3f));
            hud.m_contentRank = Build.Ui("HudRank", regular);
            hud.m_rankTexts = new[] { Build.Text("RankText", hud.m_contentRank.transform) };
            return hud;
        }

        static void Prewarm(Transform canvas, ColorFadeEffect arrowsFade)
        {
            RacingPrewarm prewarm = Build.Ui("RacingPrewarm", canvas).AddComponent<RacingPrewarm>();
            prewarm.m_content = Build.Ui("PrewarmContent", prewarm.transform);
            Transform content = prewarm.m_content.transform;
            prewarm.m_contentNormal = Build.Ui("PrewarmNormal", content);
            prewarm.m_bestTimeText = Build.Text("BestTimeText", prewarm.m_contentNormal.transform);
            prewarm.m_bestScoreText = Build.Text("BestScoreText", prewarm.m_contentNormal.transform);
            prewarm.m_buttonLeaderboard = Build.Button("PrewarmLeaderboard", content).gameObject;
            Build.Button("StartRace", content, prewarm.StartGame);

            // Hung from the canvas rather than from m_content, so deactivating m_content does not
            // hide the tutorial.
            prewarm.m_tutorialContent = Build.Ui("RacingTutorial", canvas, false);
            Text tutorial = Build.Text("RacingTutorialText", prewarm.m_tutorialContent.transform, "Hold left or right to steer");
            prewarm.m_tutorialFade = Fade(tutorial.gameObject);
            prewarm.m_tutorialFade.m_texts = new[] { tutorial };
            prewarm.m_arrowsFade = arrowsFade;

            // A child of the prewarm object itself, outside m_content, so it can show while
            // m_content is hidden.
            prewarm.m_countdownContent = Build.Ui("CountdownContent", prewarm.transform, false);
            prewarm.m_countdown = Build.Text("CountdownText", prewarm.m_countdownContent.transform);
            prewarm.m_countdownAudio3 = Build.Sound("Countdown3");
            prewarm.m_countdownAudio2 = Build.Sound("Countdown2");
            prewarm.m_countdownAudio1 = Build.Sound("Countdown1");
            prewarm.m_countdownAudioGo = Build.Sound("CountdownGo");
        }

        /// <summary>Fades out once and switches its targets off.</summary>
        static ColorFadeEffect Fade(GameObject go)
        {
            ColorFadeEffect fade = go.AddComponent<ColorFadeEffect>();
            fade.m_startColor = Color.white;
            // Same colour with alpha 0, so only the opacity changes, from full to none over
            // m_fadeTime.
            fade.m_endColor = new Color(1f, 1f, 1f, 0f);
            fade.m_fadeTime = 2f;
            fade.m_disableObjectsAfter = true;
            return fade;
        }

        #endregion
    }
}
