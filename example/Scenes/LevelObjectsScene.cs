using EngineStub;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;

namespace Example
{
    /// <summary>
    /// The second story level: the level basics and the level objects on top. Along the course (+z): a coffee cup
    /// that a dash breaks, a sugar bowl to carry and the gate that takes it, the boss arena's trigger with its
    /// skippable cutscene, the hammer's weight plate, the boss, and the basic goal, which the boss holds up until
    /// it is beaten. Behind the start: an attacking enemy.
    /// </summary>
    public static class LevelObjectsScene
    {
        public const string Scene = "Ep001Level002";

        public static void Register()
        {
            Engine.RegisterScene(Scene, Build);
        }

        static void Build()
        {
            LevelScene.Level level = LevelScene.Basics(Scene);
            LevelScene.Ground(level, "GroundBack", new Vector3(0f, -0.5f, -6f), new Vector3(LevelScene.GroundWidth, 1f, 8f));
            LevelScene.CoffeeCup(level, new Vector3(0f, 0.5f, 2f));
            SugarBowl(level, new Vector3(0f, 0.5f, 3.5f), new Vector3(0f, 1f, 6.5f));
            Enemy(level, new Vector3(0f, 0f, -8.5f), new Vector3(0f, 0f, -5f));
            LevelScene.Ground(level, "GroundArena", new Vector3(0f, -0.5f, 16f), new Vector3(LevelScene.GroundWidth, 1f, 4f));
            EnemyFollower boss = Boss(level, new Vector3(2.5f, 0f, 13.5f), new Vector3(0f, 0.5f, 11.9f), new Vector3(0f, 0.5f, 16f));
            BossCutscene(level, new Vector3(0f, 1f, 7.5f), boss);
        }

        /// <summary>4. Picked up by walking into it; the gate takes only the carried bowl, then the carry ends.</summary>
        static void SugarBowl(LevelScene.Level level, Vector3 position, Vector3 gatePosition)
        {
            // Tagged Player, as the gate's requirement is met by the carried object itself entering it.
            GameObject bowl = Example.Build.Box("SugarBowl", position, new Vector3(1.5f, 1f, 0.6f), level.Root, true, "Player");
            bowl.AddComponent<Rigidbody>().isKinematic = true;
            CarriableObject carriable = bowl.AddComponent<CarriableObject>();
            carriable.m_carryOffset = new Vector3(0f, 1.5f, 0f);
            carriable.m_pickupAudio = Example.Build.Sound("BowlPickup");

            GameObject gate = Example.Build.Box("BowlGate", gatePosition, new Vector3(LevelScene.GroundWidth, 4f, 0.6f), level.Root, true);
            CustomRequirements requirements = gate.AddComponent<CustomRequirements>();
            requirements.m_onlyTriggerableByCarryObject = true;
            TriggerEventSimple trigger = gate.AddComponent<TriggerEventSimple>();
            trigger.m_triggerRequirements = requirements;
            GameObject sign = Example.Build.Text("BowlGateSign", gate.transform, "Sugar added").gameObject;
            sign.SetActive(false);
            trigger.m_customEvents.AddListener(data => PlayerCharacter.Instance.EndCarry());
            trigger.m_customEvents.AddListener(data => sign.SetActive(true));
        }

        /// <summary>3. Attacks on a timer; the attack clip's event kills the player in its radius; revive rewinds it.</summary>
        static void Enemy(LevelScene.Level level, Vector3 position, Vector3 deathPoint)
        {
            GameObject go = Example.Build.Go("Enemy", level.Root, position);
            EnemySimpleAttack enemy = go.AddComponent<EnemySimpleAttack>();
            enemy.m_deathPoint = Example.Build.Go("EnemyDeathPoint", go.transform, deathPoint - position).transform;
            enemy.m_deathRadius = 1.5f;
            enemy.m_attackInterval = 2f;
            enemy.m_deathCause = PlayerCharacter.DeathCause.Hit;
            enemy.m_preAttackClip = Example.Build.Sound("EnemyWindUp");
            enemy.m_attackClip = Example.Build.Sound("EnemySlam");

            GameObject body = Example.Build.Go("EnemyBody", go.transform);
            enemy.m_clipAttack = Example.Build.Anim("EnemyAttack", 4f, false, ("Action02", 0.2f), ("Action01", 1f), ("Action03", 1f));
            enemy.m_clipIdle = Example.Build.Anim("EnemyIdle", 1f, true);
            // The attack is the default clip: the one that RewindAnimationOnRevive rewinds.
            enemy.m_animator = Example.Build.Animation(body, enemy.m_clipAttack, enemy.m_clipIdle);
            body.AddComponent<GenericAnimationProxy>();
            body.AddComponent<RewindAnimationOnRevive>();
        }

        /// <summary>2. The hammer boss: it chases, the weight plate swings the hammer, three hits lower the goal.</summary>
        static EnemyFollower Boss(LevelScene.Level level, Vector3 home, Vector3 platePosition, Vector3 goalPosition)
        {
            PuzzleBoss001Manager manager = Example.Build.Add<PuzzleBoss001Manager>("BossManager", level.Root);
            Transform root = manager.transform;
            manager.m_startPos = Example.Build.Go("BossStart", root, home).transform;
            manager.m_hitAreaCenter = manager.m_startPos;
            manager.m_hitAreaRadius = 2f;

            GameObject bossGo = Example.Build.Go("Boss", root, home);
            bossGo.AddComponent<NavMeshAgent>();
            HitpointData hitpoints = bossGo.AddComponent<HitpointData>();
            hitpoints.m_hitpointData = new[] { Hitpoint(), Hitpoint(), Hitpoint() };
            EnemyFollower follower = bossGo.AddComponent<EnemyFollower>();
            follower.m_initializeOnStart = false;
            follower.m_speed = 0.5f;
            follower.m_hitpointData = hitpoints;
            manager.m_bossAI = follower;
            Example.Build.Animation(bossGo, Example.Build.Anim("BossIntro", 1f, false, ("Action01", 1f)));
            manager.m_startAnimProxy = bossGo.AddComponent<GenericAnimationProxy>();

            GameObject body = Example.Build.Go("BossBody", bossGo.transform);
            EnemyBossController controller = body.AddComponent<EnemyBossController>();
            controller.m_clipWalk = Example.Build.Anim("Walk", 1f, true);
            controller.m_clipSquish = Example.Build.Anim("Squish", 1f);
            controller.m_clipShake = Example.Build.Anim("Shake", 0.5f, true);
            controller.m_animation = Example.Build.Animation(body, controller.m_clipWalk, controller.m_clipSquish, controller.m_clipShake);
            manager.m_bossController = controller;
            SphereCollider deathCollider = body.AddComponent<SphereCollider>();
            deathCollider.isTrigger = true;
            deathCollider.radius = 0.6f;
            deathCollider.center = new Vector3(0f, 0.6f, 0f);
            body.AddComponent<DeathObject>().m_causeOfDeath = PlayerCharacter.DeathCause.Squished;
            manager.m_bossDeathCollider = deathCollider;

            // The hammer swings over the boss's home; its hit clip's event is the moment of impact.
            GameObject hammer = Example.Build.Go("Hammer", root, home + new Vector3(0f, 3f, 0f));
            manager.m_hammerHitClip = Example.Build.Anim("HammerHit", 1f, false, ("Action01", 0.5f));
            manager.m_hammerRechargeClip = Example.Build.Anim("HammerRecharge", 1.5f);
            manager.m_hammerAnimator = Example.Build.Animation(hammer, manager.m_hammerHitClip, manager.m_hammerRechargeClip);
            manager.m_hammerAnimProxy = hammer.AddComponent<GenericAnimationProxy>();
            manager.m_hammerTrigger = hammer.AddComponent<TriggerEvent>();
            manager.m_hammerTrigger.m_allowMultipleRuns = true;
            manager.m_hammerTrigger.m_stopPlayerOnTrigger = false;
            manager.m_hammerTrigger.m_activationAudio = new AudioClipDataList { Sets = new[] { Example.Build.Sound("HammerSwing") } };

            // The plate that drops the weight, and the weight on its rope, out of the way.
            GameObject plate = Example.Build.Box("WeightPlate", platePosition, new Vector3(3f, 1f, 2f), root, true);
            manager.m_weightDropTrigger = plate.AddComponent<OnCollisionProxy>();
            manager.m_weightDropTrigger.m_triggerType = OnCollisionProxy.TriggerType.Player;
            GameObject weight = Example.Build.Box("Weight", home + new Vector3(-5.5f, 3f, 0f), Vector3.one, root);
            manager.m_weightCollision = weight.AddComponent<OnCollisionProxy>();
            manager.m_weightCollision.m_triggerType = OnCollisionProxy.TriggerType.Player;
            manager.m_weightRigidbody = weight.AddComponent<Rigidbody>();
            manager.m_weightRigidbody.useGravity = false;
            manager.m_weightAnimator = Example.Build.Animation(weight, Example.Build.Anim("WeightReset", 1f));
            manager.m_ropeRenderer = Example.Build.Go("Rope", root).AddComponent<LineRenderer>();
            manager.m_ropeStartNode = Example.Build.Go("RopeTop", root, home + new Vector3(-5.5f, 6f, 0f)).transform;
            manager.m_ropeEndNode = weight.transform;

            // The basic goal hangs on a lift that lowers it after the win; until then its trigger is off.
            GameObject lift = Example.Build.Go("GoalLift", root, goalPosition);
            level.Goal.transform.position = goalPosition;
            manager.m_goalLowerDown = Example.Build.Anim("LowerDown", 2f);
            manager.m_goalAnimator = Example.Build.Animation(lift, manager.m_goalLowerDown);
            manager.m_goalAnimVariator = lift.AddComponent<VariateAnimationSpeed>();
            manager.m_goalAnimVariator.m_animation = manager.m_goalAnimator;
            manager.m_goalGameObject = level.Goal.gameObject;
            level.Goal.transform.SetParent(lift.transform, true);
            manager.m_collidersToEnableAfterWin = new Collider[] { level.Goal.GetComponent<Collider>() };
            manager.m_musicAfterWin = Example.Build.Sound("BossBeaten", 10f);
            return follower;
        }

        static HitpointData.Hitpoint Hitpoint()
        {
            return new HitpointData.Hitpoint { VisibleObjects = new GameObject[0], Particles = new ParticleSystem[0], StartAudio = new AudioClipData() };
        }

        /// <summary>5. The arena's trigger: a skippable cutscene over the boss while its intro plays.</summary>
        static void BossCutscene(LevelScene.Level level, Vector3 position, EnemyFollower boss)
        {
            GameObject go = Example.Build.Box("BossArenaTrigger", position, new Vector3(LevelScene.GroundWidth, 2f, 0.6f), level.Root, true);
            TriggerEventSequence sequence = go.AddComponent<TriggerEventSequence>();

            sequence.m_cameraSequence = Example.Build.Add<CameraEventSequence>("BossCutscene", go.transform);
            GameObject shot = Example.Build.Go("BossShot", sequence.m_cameraSequence.transform, new Vector3(-2f, 3f, 6f));
            shot.transform.rotation = Quaternion.Euler(20f, 30f, 0f);
            CameraEvent camEvent = shot.AddComponent<CameraEvent>();
            camEvent.m_camera = shot.AddComponent<Camera>();
            camEvent.m_duration = 3f;
            sequence.m_cameraSequence.m_sequence = new[] { camEvent };
            sequence.m_cameraSequence.m_endCameraSetup = Example.Build.Go("BossCutsceneEnd", go.transform).AddComponent<CameraSetup_Default>();

            // The boss wakes (its intro clip, then the chase) and roars; then it shouts.
            TriggerEvent wake = Example.Build.Add<TriggerEvent>("BossWakeEvent", go.transform);
            wake.m_playAnimations = new[] { boss.GetComponent<Animation>() };
            wake.m_activationAudio = new AudioClipDataList { Sets = new[] { Example.Build.Sound("BossRoar", 1f) } };
            EventTrigger.TriggerEvent chase = new EventTrigger.TriggerEvent();
            chase.AddListener(data => boss.InitializeChase());
            wake.m_customEvents = new[] { chase };
            wake.m_delayBeforeCustomEvents = 1f;
            TriggerEvent shout = Example.Build.Add<TriggerEvent>("BossShoutEvent", go.transform);
            shout.m_activationAudio = new AudioClipDataList { Sets = new[] { Example.Build.Sound("BossShout", 1f) } };
            sequence.m_sequence = new[]
            {
                new TriggerEventSequence.SequenceItem { TriggerEvent = wake, ActiveTime = 1.5f },
                new TriggerEventSequence.SequenceItem { TriggerEvent = shout, ActiveTime = 0f }
            };
        }
    }
}
