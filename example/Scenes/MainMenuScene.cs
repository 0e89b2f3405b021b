/*
 * Builds the whole MainMenu scene from code, adding GameObjects and components and setting their
 * fields. Build creates the EventSystem, the scene camera and the MainMenu object, then a canvas
 * to which every page is attached, and stores the returned components in MainMenu's fields. The
 * order of steps matters: the settings popup and the racing menu must exist before
 * MainPageButtons, which wires buttons to them. The helpers below each build one page and return
 * its component. They all use the naming, parenting and click-handler arguments of Example.Build.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Example
{
    /// <summary>
    /// The MainMenu scene: the menu object (MainMenu, its camera and the PopupManager), the main page and its buttons,
    /// the currency HUD, the story map, the settings and quit popups, the character selection and the reward spinner.
    /// The store, the cross promotion and the racing menu come from the partial files beside this one.
    /// </summary>
    public static partial class MainMenuScene
    {
        public static void Build()
        {
            // The EventSystem comes first. Without one in the scene, uGUI buttons receive no
            // clicks.
            Example.Build.Add<EventSystem>("EventSystem");
            InitScene.Audio(null);
            Camera sceneCamera = Example.Build.Add<Camera>("SceneCamera");
            // The scene camera is placed at (0, 2, -10) and handed to MainMenu as m_sceneCamera.
            sceneCamera.transform.position = new Vector3(0f, 2f, -10f);

            // The MainMenu object also carries a Camera and the PopupManager.
            GameObject menuGo = Example.Build.Go("MainMenu");
            menuGo.AddComponent<Camera>();
            menuGo.AddComponent<PopupManager>();
            MainMenu menu = menuGo.AddComponent<MainMenu>();
            // The menu belongs to this scene only and is not kept across scene loads.
            menu.m_dontDestroyOnLoad = false;
            menu.m_sceneCamera = sceneCamera;
            menu.m_endZPosition = -12f;
            menu.m_bgCameraSpeed = 0.2f;
            menu.m_cameraPosMultiplier = 1f;

            // The canvas is built with a null parent, so it sits at the scene root. The Canvas
            // component is added to it right after.
            Transform canvas = Example.Build.Ui("Canvas", null).transform;
            canvas.gameObject.AddComponent<Canvas>();
            menu.m_inputDisabler = Example.Build.Ui("InputDisabler", canvas, false);
            menu.m_scParticle = Example.Build.Go("SCParticle", canvas).AddComponent<ParticleSystem>();
            // The currency HUD, map, settings and quit popup are assigned to the menu as they are
            // built. The character selection and spinner pages are not kept in any field.
            menu.CurrencyHUD = CurrencyHud(canvas);
            menu.LevelSelection = Map(canvas);
            // Settings must be built before MainPageButtons, which reads menu.settingsPopup for
            // the settings button.
            menu.settingsPopup = Settings(canvas);
            menu.quitPopup = Quit(canvas);
            CharacterSelection(canvas);
            SpinnerPageBuild(canvas);

            // The store is reached through InAppPurchasePage.Instance (store button, too little SC).
            BuildStore(canvas);
            menu.CrossPromo = BuildCrossPromotion(canvas);
            // The racing menu is built before the main page, whose racing button needs
            // racing.Open.
            RacingMenu racing = BuildRacingMenu(canvas);
            // The racing content's RectTransform is given to the menu as its only extra rect. The
            // assignment is skipped when there is no racing menu or no content.
            if (racing != null && racing.m_content != null)
                menu.rectTransformExtras = new[] { racing.m_content.GetComponent<RectTransform>() };
            // The main page is built last, once every page its buttons open already exists.
            menu.MainPage = MainPageButtons(canvas, menu, racing);
        }

        static MainMenuCurrencyHUD CurrencyHud(Transform canvas)
        {
            // The HUD's animator plays both clips. The SC indicator's text is a child of an
            // indicator object that sits under the HUD.
            MainMenuCurrencyHUD hud = Example.Build.Add<MainMenuCurrencyHUD>("CurrencyHUD", canvas);
            hud.m_appearClip = Example.Build.Anim("HudAppear", 0.2f);
            hud.m_disappearclip = Example.Build.Anim("HudDisappear", 0.2f);
            hud.m_animator = Example.Build.Animation(hud.gameObject, hud.m_appearClip, hud.m_disappearclip);
            ResourceIndicator sc = Example.Build.Ui("SCIndicator", hud.transform).AddComponent<ResourceIndicator>();
            sc.m_text = Example.Build.Text("SCText", sc.transform);
            return hud;
        }

        /// <summary>
        /// Builds the main page's bottom buttons. Each button reaches an object built earlier in
        /// Build: the menu's character selection, the spinner, the store, the racing menu and the
        /// settings popup.
        /// </summary>
        static MainPage MainPageButtons(Transform canvas, MainMenu menu, RacingMenu racing)
        {
            GameObject go = Example.Build.Ui("MainPage", canvas);
            MainPage page = go.AddComponent<MainPage>();
            page.m_animBottomButtonsAppear = Example.Build.Anim("ButtonsAppear", 0.3f);
            page.m_animBottomButtonsDisappear = Example.Build.Anim("ButtonsDisappear", 0.3f);
            // The appear and disappear clips are kept on the page and also given to the animator
            // on the page's object.
            page.m_bottomButtonsAnimator = Example.Build.Animation(go, page.m_animBottomButtonsAppear, page.m_animBottomButtonsDisappear);

            StarsIndicator stars = Example.Build.Ui("StarsIndicator", go.transform).AddComponent<StarsIndicator>();
            stars.m_currentStarsText = Example.Build.Text("StarsCurrent", stars.transform);
            stars.m_maxStarsText = Example.Build.Text("StarsMax", stars.transform);

            Button characters = Example.Build.Button("ButtonCharacters", go.transform, menu.OpenCharacterSelection);
            // The character node under the button is an empty child Transform that
            // CharacterSelectionButton keeps.
            characters.gameObject.AddComponent<CharacterSelectionButton>().m_characterNode = Example.Build.Go("CharacterNode", characters.transform).transform;

            SpinnerOpenButton spinner = Example.Build.Button("ButtonSpinner", go.transform).gameObject.AddComponent<SpinnerOpenButton>();
            // Spinner and store buttons are built without a handler, and the listener is added
            // once the component that owns the method exists.
            spinner.GetComponent<Button>().onClick.AddListener(spinner.OpenSpinnerPage);
            spinner.m_freeSpinNotification = Example.Build.Text("FreeSpinNotification", spinner.transform, "Free spin!").gameObject;

            ButtonOpenIAPStore store = Example.Build.Button("ButtonStore", go.transform).gameObject.AddComponent<ButtonOpenIAPStore>();
            store.GetComponent<Button>().onClick.AddListener(store.Open);

            // The cast gives the conditional a type, because neither a method group nor null has
            // one alone. Without a racing menu, the button is built with a null handler.
            page.m_buttonRacing = Example.Build.Button("ButtonRacing", go.transform, racing != null ? racing.Open : (UnityEngine.Events.UnityAction)null).gameObject;

            // This reads menu.settingsPopup, so Settings has to run earlier in Build.
            Example.Build.Button("ButtonSettings", go.transform).gameObject.AddComponent<PopupOpenButton>().m_popup = menu.settingsPopup;
            return page;
        }

        /// <summary>
        /// Builds the story map. The single MapContent Transform is both the ScrollRect's content
        /// and the HorizontalScrollSnap's screens container, and LevelSelection builds its pages
        /// inside it from the two prefabs.
        /// </summary>
        static LevelSelection Map(Transform canvas)
        {
            LevelSelection map = Example.Build.Ui("LevelSelection", canvas).AddComponent<LevelSelection>();
            GameObject scroll = Example.Build.Ui("MapScroll", map.transform);
            ScrollRect rect = scroll.AddComponent<ScrollRect>();
            map.m_contentParent = Example.Build.Ui("MapContent", scroll.transform).transform;
            // The explicit cast throws if the object Ui creates has a plain Transform instead of a
            // RectTransform.
            rect.content = (RectTransform)map.m_contentParent;
            scroll.AddComponent<HorizontalScrollSnap>()._screensContainer = map.m_contentParent;

            // An episode page prefab holds only a title text.
            map.m_pagePrefab = Example.Build.Prefab("EpisodePage", go => Example.Build.Text("EpisodeTitle", go.transform));
            map.m_levelButtonPrefab = Example.Build.Prefab("LevelButton", go =>
            {
                go.AddComponent<Image>();
                go.AddComponent<Button>();
                LevelButton button = go.AddComponent<LevelButton>();
                button.m_starsText = Example.Build.Text("Stars", go.transform);
                button.m_lockedContent = Example.Build.Text("Locked", go.transform, "locked").gameObject;
            }).GetComponent<LevelButton>();

            // PreviousPage and NextPage on the map are the arrows' click handlers.
            map.m_arrowLeft = Example.Build.Button("MapArrowLeft", map.transform, map.PreviousPage).gameObject;
            map.m_arrowRight = Example.Build.Button("MapArrowRight", map.transform, map.NextPage).gameObject;
            return map;
        }

        static SettingsPopup Settings(Transform canvas)
        {
            SettingsPopup popup = Example.Build.Ui("SettingsPopup", canvas).AddComponent<SettingsPopup>();
            popup.m_content = Example.Build.Ui("SettingsContent", popup.transform);
            Transform content = popup.m_content.transform;
            // The restoring, success and failed texts are siblings of the buttons content, under
            // the same parent.
            popup.m_buttonsContent = Example.Build.Ui("SettingsButtons", content);
            popup.m_restoringContent = Example.Build.Text("Restoring", content, "Restoring...").gameObject;
            popup.m_restoreSuccessContent = Example.Build.Text("RestoreSuccess", content, "Restored").gameObject;
            popup.m_restoreFailedContent = Example.Build.Text("RestoreFailed", content, "Restore failed").gameObject;
            Transform buttons = popup.m_buttonsContent.transform;
            // Mute labels come from the enum's name, so these read SFX on, SFX muted, Music on and
            // Music muted.
            Mute("ToggleSFX", buttons, ButtonToggleAudioMute.Type.SFX);
            Mute("ToggleMusic", buttons, ButtonToggleAudioMute.Type.Music);
            popup.restorePurchasesButton = Example.Build.Button("RestorePurchases", buttons, popup.RestorePurchases).gameObject;
            // The two sign-in buttons are built with no handler, and the popup only keeps their
            // GameObjects.
            popup.signInGoogleButton = Example.Build.Button("SignInGoogle", buttons).gameObject;
            popup.signOutGoogleButton = Example.Build.Button("SignOutGoogle", buttons).gameObject;
            Example.Build.Button("SettingsClose", content).gameObject.AddComponent<PopupCloseButton>();
            return popup;
        }

        /// <summary>
        /// Builds one mute toggle. Its on and off texts are children of the button, and both are
        /// stored on ButtonToggleAudioMute.
        /// </summary>
        static void Mute(string name, Transform parent, ButtonToggleAudioMute.Type type)
        {
            ButtonToggleAudioMute toggle = Example.Build.Button(name, parent).gameObject.AddComponent<ButtonToggleAudioMute>();
            toggle.m_type = type;
            toggle.m_contentEnabled = Example.Build.Text(name + "On", toggle.transform, type + " on").gameObject;
            toggle.m_contentDisabled = Example.Build.Text(name + "Off", toggle.transform, type + " muted").gameObject;
        }

        /// <summary>
        /// In the quit popup, QuitClose closes through PopupCloseButton, and QuitYes calls the
        /// popup's QuitGame.
        /// </summary>
        static QuitPopup Quit(Transform canvas)
        {
            QuitPopup popup = Example.Build.Ui("QuitPopup", canvas).AddComponent<QuitPopup>();
            popup.m_content = Example.Build.Ui("QuitContent", popup.transform);
            Example.Build.Text("QuitQuestion", popup.m_content.transform, "Quit the game?");
            Example.Build.Button("QuitClose", popup.m_content.transform).gameObject.AddComponent<PopupCloseButton>();
            Example.Build.Button("QuitYes", popup.m_content.transform, popup.QuitGame);
            return popup;
        }

        static void CharacterSelection(Transform canvas)
        {
            GameObject go = Example.Build.Ui("CharacterSelectionPage", canvas);
            // Like the menu and the racing page, the character page has its own Camera and does
            // not persist across scene loads.
            go.AddComponent<Camera>();
            CharacterSelectionPage page = go.AddComponent<CharacterSelectionPage>();
            page.m_dontDestroyOnLoad = false;
            page.m_content = Example.Build.Ui("CharacterContent", go.transform, false);
            Transform content = page.m_content.transform;
            page.m_typeWriterAudio = Example.Build.Sound("TypeWriter", 0.3f);
            page.m_onReleaseAudio = Example.Build.Sound("CharacterRelease", 0.2f);

            GameObject list = Example.Build.Ui("CharacterList", content);
            page.m_displayList = list.AddComponent<CharacterDisplayList>();
            // The display list builds its displays under CharacterPages, and the snap pages
            // through the same Transform.
            page.m_displayList.m_contentParent = Example.Build.Ui("CharacterPages", list.transform).transform;
            page.m_snapRect = list.AddComponent<HorizontalScrollSnap>();
            page.m_snapRect._screensContainer = page.m_displayList.m_contentParent;
            // Each display prefab holds a CharacterDisplay whose m_characterNode is an empty
            // DisplayNode child. The list keeps the component.
            page.m_displayList.m_displayPrefab = Example.Build.Prefab("CharacterDisplay", d =>
                d.AddComponent<CharacterDisplay>().m_characterNode = Example.Build.Go("DisplayNode", d.transform).transform).GetComponent<CharacterDisplay>();

            // The page takes an array of name texts, and here it holds one.
            page.m_nameText = new[] { Example.Build.Text("CharacterName", content) };

            CharacterSelectionActionButton action = Example.Build.Button("CharacterAction", content).gameObject.AddComponent<CharacterSelectionActionButton>();
            // The action button's listener is added after the component exists, since OnPress
            // belongs to it.
            action.GetComponent<Button>().onClick.AddListener(action.OnPress);
            page.m_actionButton = action;
            action.m_appearAnim = Example.Build.Anim("ActionAppear", 0.2f);
            action.m_disappearAnim = Example.Build.Anim("ActionDisappear", 0.2f);
            action.m_animator = Example.Build.Animation(action.gameObject, action.m_appearAnim, action.m_disappearAnim);
            // The use, IAP, ad and SC contents are all children of the one action button, and the
            // IAP and SC contents hold their own price texts.
            action.m_useContent = Example.Build.Text("ActionUse", action.transform, "Use").gameObject;
            action.m_buyIAPContent = Example.Build.Ui("ActionBuyIAP", action.transform);
            action.m_IAPPriceText = Example.Build.Text("ActionIAPPrice", action.m_buyIAPContent.transform);
            action.m_buyAdContent = Example.Build.Text("ActionBuyAd", action.transform, "Watch ad to unlock").gameObject;
            action.m_buySCContent = Example.Build.Ui("ActionBuySC", action.transform);
            action.m_SCPriceText = Example.Build.Text("ActionSCPrice", action.m_buySCContent.transform);
            action.m_purchaseAudio = Example.Build.Sound("CharacterPurchase", 0.3f);

            // The left arrow calls PreviousScreen while the right arrow calls NextPage. Both are
            // methods of the page.
            page.m_arrowLeft = Example.Build.Button("CharacterArrowLeft", content, page.PreviousScreen).gameObject;
            page.m_arrowRight = Example.Build.Button("CharacterArrowRight", content, page.NextPage).gameObject;
            Example.Build.Button("CharacterClose", content, page.Close);
        }

        /// <summary>
        /// Builds the reward spinner page. SpinnerPage and SpinnerTimer share the page object. The
        /// content holds the spinner, with two rings, an arrow, three highlighters and effects,
        /// plus the timer, the spin, bonus, collect and close buttons, the swipe tutorial and the
        /// ad-failed popup.
        /// </summary>
        static void SpinnerPageBuild(Transform canvas)
        {
            GameObject go = Example.Build.Ui("SpinnerPage", canvas);
            SpinnerPage page = go.AddComponent<SpinnerPage>();
            page.m_dontDestroyOnLoad = false;
            SpinnerTimer timer = go.AddComponent<SpinnerTimer>();
            page.m_appearClip = Example.Build.Anim("SpinnerAppear", 0.3f);
            page.m_disappearClip = Example.Build.Anim("SpinnerDisappear", 0.3f);
            page.m_animator = Example.Build.Animation(go, page.m_appearClip, page.m_disappearClip);
            page.m_content = Example.Build.Ui("SpinnerContent", go.transform, false);
            Transform content = page.m_content.transform;

            Spinner spinner = Example.Build.Go("Spinner", content).AddComponent<Spinner>();
            page.m_spinner = spinner;
            // SpinnerAudio sits on the Spinner object, and its five sounds are made with
            // Build.Sound.
            SpinnerAudio audio = spinner.gameObject.AddComponent<SpinnerAudio>();
            audio.m_spinningTick = Example.Build.Sound("SpinTick", 0.05f);
            audio.m_normalWin = Example.Build.Sound("SpinWin", 0.5f);
            audio.m_bigWin = Example.Build.Sound("SpinBigWin", 1f);
            audio.m_pageAppear = Example.Build.Sound("SpinnerAppear", 0.3f);
            audio.m_pageDisappear = Example.Build.Sound("SpinnerDisappear", 0.3f);
            // The two rings differ in type and in the state they report after stopping: AfterSpin
            // for the top ring and AfterBonusSpin for the bottom one.
            spinner.m_topRing = Ring("TopRing", spinner.transform, SpinnerRing.Type.Top, Spinner.State.AfterSpin);
            spinner.m_bottomRing = Ring("BottomRing", spinner.transform, SpinnerRing.Type.Bottom, Spinner.State.AfterBonusSpin);
            GameObject arrow = Example.Build.Go("SpinnerArrow", spinner.transform);
            spinner.m_arrow = Example.Build.Animation(arrow, Example.Build.Anim("ArrowPulse", 0.5f));
            // There is one highlighter for each Spinner.Highlight value used here: Prize,
            // Multiplier and Full.
            spinner.m_highlighters = new[]
            {
                Highlighter("HighlightPrize", spinner.transform, Spinner.Highlight.Prize),
                Highlighter("HighlightMultiplier", spinner.transform, Spinner.Highlight.Multiplier),
                Highlighter("HighlightFull", spinner.transform, Spinner.Highlight.Full)
            };
            SpinnerEffects fx = Example.Build.Go("SpinnerEffects", spinner.transform).AddComponent<SpinnerEffects>();
            // The flash object is built with the false flag. Its MeshRenderer and fade time go to
            // SpinnerEffects.
            fx.m_flashMeshRenderer = Example.Build.Go("SpinnerFlash", fx.transform, false).AddComponent<MeshRenderer>();
            fx.m_flashFadeTime = 0.5f;
            fx.m_coinParticle = Example.Build.Go("SpinnerCoins", fx.transform).AddComponent<ParticleSystem>();

            timer.m_content = Example.Build.Ui("SpinnerTimerContent", content, false);
            timer.m_hours = Example.Build.Text("TimerHours", timer.m_content.transform);
            timer.m_minutes = Example.Build.Text("TimerMinutes", timer.m_content.transform);
            timer.m_seconds = Example.Build.Text("TimerSeconds", timer.m_content.transform);
            // The spin button sits inside the timer content, so it shares that content's
            // visibility.
            page.m_buttonSpin = Example.Build.Button("SpinnerWatchAd", timer.m_content.transform, page.ActivateSpinThroughVideo, "Watch ad to spin").gameObject;

            // Both the timer's spin button and the bonus spin button call
            // ActivateSpinThroughVideo.
            page.m_buttonBonusSpin = Example.Build.Button("SpinnerBonus", content, page.ActivateSpinThroughVideo, "Bonus spin (ad)").gameObject;
            SpinnerButtonCollect collect = Example.Build.Button("SpinnerCollect", content).gameObject.AddComponent<SpinnerButtonCollect>();
            // Collect is added as a listener, and the collect particle system sits on the button
            // itself.
            collect.GetComponent<Button>().onClick.AddListener(collect.Collect);
            collect.m_prize = Example.Build.Text("SpinnerPrize", collect.transform);
            collect.m_collectParticle = collect.gameObject.AddComponent<ParticleSystem>();
            collect.m_collectAudio = Example.Build.Sound("SpinnerCollect", 0.3f);
            page.m_buttonCollect = collect;
            page.m_buttonClose = Example.Build.Button("SpinnerClose", content, page.Close).gameObject;
            page.m_swipeTutorial = Example.Build.Text("SwipeTutorial", content, "Swipe to spin").gameObject;
            // The finger is an empty child of the tutorial text, which the page keeps as a
            // Transform.
            page.m_swipeFinger = Example.Build.Go("SwipeFinger", page.m_swipeTutorial.transform).transform;
            page.m_adFailedPopup = Example.Build.Text("SpinnerAdFailed", content, "No video available").gameObject;
            // The close button is a child of the popup, so hiding the popup also hides the button.
            // Its click calls CloseAdResult.
            Example.Build.Button("SpinnerAdFailedClose", page.m_adFailedPopup.transform, page.CloseAdResult);
            // The ad-failed popup is hidden only after its close button has been added under it.
            page.m_adFailedPopup.SetActive(false);
        }

        /// <summary>
        /// Builds one physics-driven spinner ring with eight slots.
        /// </summary>
        static SpinnerRing Ring(string name, Transform parent, SpinnerRing.Type type, Spinner.State after)
        {
            GameObject go = Example.Build.Go(name, parent);
            Rigidbody body = go.AddComponent<Rigidbody>();
            // Gravity is turned off so the ring does not fall. The Rigidbody's angular drag of 3
            // slows it after each spin.
            body.useGravity = false;
            body.angularDrag = 3f;
            SpinnerRing ring = go.AddComponent<SpinnerRing>();
            ring.m_type = type;
            ring.m_afterState = after;
            ring.m_forceMinMax = new Vector2(15f, 30f);
            ring.m_idleForce = 2f;
            // The slot array has a fixed size of 8, matching the loop below. Slots are named from
            // 1, so the top ring's slots run TopRingSlot1 to TopRingSlot8.
            ring.m_slots = new SpinnerSlot[8];
            for (int i = 0; i < 8; i++)
            {
                GameObject slot = Example.Build.Go(name + "Slot" + (i + 1), go.transform);
                slot.AddComponent<TextMesh>();
                ring.m_slots[i] = slot.AddComponent<SpinnerSlot>();
            }
            // Each ring gets two dim objects, named with the ring name plus DimFull and DimHole.
            ring.m_dimFull = Example.Build.Go(name + "DimFull", go.transform);
            ring.m_dimHole = Example.Build.Go(name + "DimHole", go.transform);
            return ring;
        }

        static SpinnerHighlighter Highlighter(string name, Transform parent, Spinner.Highlight type)
        {
            // Builds a highlighter under the spinner and sets its Spinner.Highlight type.
            SpinnerHighlighter h = Example.Build.Add<SpinnerHighlighter>(name, parent);
            h.m_type = type;
            return h;
        }
    }
}
