/*
 * Builds a story level's in-game canvas under the level root. Each part is a component on its own
 * UI object, usually with a content child, and each part is stored both in the IngameUIManager's
 * fields and in the Level record, so the manager and scene code reach the same objects. Pages that
 * start hidden get their content created inactive. Buttons are bound to the owning page's methods,
 * and each animated part gets an Animation holding its clips.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>The in-game UI of a story level: letterbox, HUD, dash cooldown, pause, revive, game over, death caption.</summary>
    public static partial class LevelScene
    {
        static void IngameUI(Level level)
        {
            // The canvas is parented to the level root, so it belongs to that scene's build.
            Transform canvas = Build.Ui("IngameCanvas", level.Root).transform;
            canvas.gameObject.AddComponent<Canvas>();
            level.Canvas = canvas;
            IngameUIManager ui = canvas.gameObject.AddComponent<IngameUIManager>();
            // Like the other level managers, the UI manager is not kept across loads, so each
            // level load builds a fresh one.
            ui.m_dontDestroyOnLoad = false;
            level.UI = ui;

            ui.m_cutsceneUI = Letterbox(canvas);
            ui.m_deathCauseEffect = DeathCaption(canvas);
            // Chained assignment stores the same HUD in the Level record and in the manager.
            level.CurrencyHUD = ui.m_currencyHUD = CurrencyHUD(canvas);
            level.DashCooldown = DashCooldown(canvas);
            level.PausePage = ui.m_pausePage = PausePage(canvas);
            level.RevivePage = ui.m_revivePage = RevivePage(canvas);
            level.GameOverPage = ui.m_gameOverPage = GameOverPage(canvas);
        }

        static CutsceneUI Letterbox(Transform canvas)
        {
            CutsceneUI cutscene = Build.Ui("CutsceneUI", canvas).AddComponent<CutsceneUI>();
            // The letterbox content starts inactive, so no bars show until the cutscene UI turns
            // them on.
            cutscene.m_content = Build.Ui("Letterbox", cutscene.transform, false);
            cutscene.m_letterboxAppear = Build.Anim("LetterboxAppear", 0.3f);
            cutscene.m_letterboxDisappear = Build.Anim("LetterboxDisappear", 0.3f);
            // Both letterbox clips go into one Animation, and the appear clip becomes its default.
            cutscene.m_animator = Build.Animation(cutscene.gameObject, cutscene.m_letterboxAppear, cutscene.m_letterboxDisappear);
            return cutscene;
        }

        static DeathCauseEffect DeathCaption(Transform canvas)
        {
            DeathCauseEffect effect = Build.Ui("DeathCauseEffect", canvas).AddComponent<DeathCauseEffect>();
            effect.m_content = Build.Ui("DeathCaptionContent", effect.transform, false);
            // The caption fields are arrays, here with a single text under the hidden content.
            effect.m_texts = new[] { Build.Text("DeathCaption", effect.m_content.transform) };
            effect.m_animator = Build.Animation(effect.gameObject, Build.Anim("DeathCaptionPop", 1f));
            return effect;
        }

        static IngameCurrencyHUD CurrencyHUD(Transform canvas)
        {
            IngameCurrencyHUD hud = Build.Ui("CurrencyHUD", canvas).AddComponent<IngameCurrencyHUD>();
            hud.m_scContent = Build.Ui("SCContent", hud.transform);
            // The cast holds because Ui always creates a RectTransform.
            hud.m_scIcon = (RectTransform)Build.Image("SCIcon", hud.m_scContent.transform).transform;
            hud.m_scAmountText = Build.Text("SCAmount", hud.m_scContent.transform);
            hud.m_scClipAppear = Build.Anim("SCAppear", 0.2f);
            hud.m_scClipDisappear = Build.Anim("SCDisappear", 0.2f);
            // Appear and disappear play on the SC content object, while the highlight plays on the
            // amount text.
            hud.m_scParentAnimator = Build.Animation(hud.m_scContent, hud.m_scClipAppear, hud.m_scClipDisappear);
            hud.m_highlightClip = Build.Anim("SCHighlight", 0.2f);
            hud.m_scHighlightAnimator = Build.Animation(hud.m_scAmountText.gameObject, hud.m_highlightClip);
            // The flying SC prefab is only an Image.
            hud.m_scPrefab = Build.Prefab("SCFlying", go => go.AddComponent<Image>());
            hud.m_moreButton = Build.Button("SCMoreButton", hud.transform).gameObject;
            hud.m_iapStoreInputArea = Build.Ui("SCStoreArea", hud.transform);
            hud.m_animSpeed = 2f;
            return hud;
        }

        static SpecialCooldownTimer DashCooldown(Transform canvas)
        {
            SpecialCooldownTimer timer = Build.Ui("DashCooldown", canvas).AddComponent<SpecialCooldownTimer>();
            timer.m_content = Build.Ui("DashCooldownContent", timer.transform);
            timer.m_timer = Build.Slider("DashCooldownSlider", timer.m_content.transform);
            // The dash-ready marker starts inactive, and its pop clip is the only clip of its
            // Animation.
            GameObject ready = Build.Ui("DashReady", timer.transform, false);
            timer.m_readyAnimation = Build.Animation(ready, Build.Anim("DashReadyPop", 0.5f));
            timer.m_dashReadyAudio = Build.Sound("DashReady");
            return timer;
        }

        static PausePage PausePage(Transform canvas)
        {
            PausePage page = Build.Ui("PausePage", canvas).AddComponent<PausePage>();
            // The pause content starts hidden. The PauseButton is parented to the canvas, not the
            // content, so it stays visible while the page is closed and opens it.
            page.m_content = Build.Ui("PauseContent", page.transform, false);
            Transform content = page.m_content.transform;
            Build.Text("PauseTitle", content, "Paused");
            Build.Button("PauseResumeButton", content, page.Resume, "Resume");
            Build.Button("PauseRestartButton", content, page.Restart, "Restart");
            Build.Button("PauseMenuButton", content, page.GoToMenus, "Menu");
            Build.Button("PauseButton", canvas, page.Open);
            return page;
        }

        static RevivePage RevivePage(Transform canvas)
        {
            RevivePage page = Build.Ui("RevivePage", canvas).AddComponent<RevivePage>();
            // Unlike the pause and game over pages, the revive content is created active.
            page.m_content = Build.Ui("ReviveContent", page.transform);
            Transform content = page.m_content.transform;
            Build.Text("ReviveTitle", content, "Revive?");
            page.m_timer = Build.Slider("ReviveTimer", content);
            // The SC and ad buttons carry ObjectWithStates on the button object itself. The price
            // text is a child of the SC button, and the SC button has no label.
            page.m_scButton = Build.Button("ReviveSCButton", content, page.ReviveWithSC).gameObject.AddComponent<ObjectWithStates>();
            page.m_revivePriceTexts = new[] { Build.Text("RevivePrice", page.m_scButton.transform) };
            page.m_adButton = Build.Button("ReviveAdButton", content, page.ReviveWithAd, "Watch ad").gameObject.AddComponent<ObjectWithStates>();
            Build.Button("ReviveSkipButton", content, page.SkipRevive, "No thanks");
            page.m_audioOnAppear = Build.Sound("ReviveAppear");
            page.m_audioOnDisappear = Build.Sound("ReviveDisappear");
            page.m_tickTockAudio = Build.Sound("TickTock", 1f);
            return page;
        }

        static GameOverPage GameOverPage(Transform canvas)
        {
            GameOverPage page = Build.Ui("GameOverPage", canvas).AddComponent<GameOverPage>();
            page.m_content = Build.Ui("GameOverContent", page.transform, false);
            Transform content = page.m_content.transform;
            page.m_completedContent = Build.Text("LevelCompleted", content, "Level completed!").gameObject;
            page.m_failedContent = Build.Text("LevelFailed", content, "Game over").gameObject;
            // Three mission rows, named Mission1 to Mission3, each built by MissionItem.
            page.m_missionItems = new[] { MissionItem(content, 1), MissionItem(content, 2), MissionItem(content, 3) };
            page.m_screenshot = Build.Image("Screenshot", content);
            // The ad button is built without a listener. Its click is wired after RewardedAdButton
            // exists, so the click calls that component's ViewAd.
            Button ad = Build.Button("GameOverAdButton", content);
            RewardedAdButton reward = ad.gameObject.AddComponent<RewardedAdButton>();
            reward.m_text = Build.Text("GameOverAdReward", ad.transform);
            ad.onClick.AddListener(reward.ViewAd);
            page.m_rewardedAdButton = ad.gameObject;
            Build.Button("GameOverRestartButton", content, page.Restart, "Restart");
            Build.Button("GameOverMenuButton", content, page.GoToMenus, "Menu");
            return page;
        }

        static MissionUIItem MissionItem(Transform parent, int index)
        {
            string name = "Mission" + index;
            MissionUIItem item = Build.Ui(name, parent).AddComponent<MissionUIItem>();
            item.m_descText = new[] { Build.Text(name + "Text", item.transform) };
            item.m_descIcon = new[] { Build.Image(name + "Icon", item.transform) };
            item.m_descCount = new[] { Build.Text(name + "Count", item.transform) };
            // The achieved and not-achieved markers are separate text objects, "*" and "-".
            item.m_contentAchieved = Build.Text(name + "Star", item.transform, "*").gameObject;
            item.m_contentNotAchieved = Build.Text(name + "NoStar", item.transform, "-").gameObject;
            return item;
        }
    }
}
