/*
 * Drives whole app sessions through scripted Session.Run commands and checks remote switches,
 * rewarded videos, the store, cross promotion and screenshot sharing. It reads process-wide
 * statics, the session log, active GameObjects and shown texts. All tests share one process, so
 * the Const switches and cross-promotion flags carry over between them, and FreshLaunch puts them
 * back before any test whose result depends on them. StubServer answers the app's requests and
 * records them. A second Session built from the first one's PrefsFile stands for a relaunch that
 * keeps the saved data.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ALVORIA.CrossPromotion;
using StubServerHost;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Remote switches, rewarded ads, store, cross promotion, screenshot and share.</summary>
    public class AdsTests
    {
        /// <summary>The process-wide statics as a fresh launch of the app has them (earlier sessions ran in this process).</summary>
        static void FreshLaunch()
        {
            // The server-off test asserts these exact values afterwards (switches off, rate 50),
            // so a change here has to be matched in its assertions.
            Const.autoVedio = false;
            Const.table_screen = false;
            Const.table_screen_rate = 50;
            Const.forceToExit = false;
            // Sets a private static through reflection so the cross-promotion data counts as not
            // loaded. If the field is renamed, GetField returns null and SetValue throws, failing
            // every test that calls FreshLaunch.
            typeof(CrossPromotion).GetField("m_dataLoaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            CrossPromotion.InterstitialEnabled = false;
            CrossPromotion.SquareEnabled = false;
            // The square test counts plays up from this zero.
            GameManager.GameplaysSinceLastCrossPromoSquare = 0;
        }

        static bool Active(string name)
        {
            // Gives false both for an inactive object and for a name that does not exist, so an
            // Assert.False on it also passes when the name is misspelled.
            return UnityEngine.Object.FindObjectsOfType<GameObject>().Any(go => go.name == name && go.activeInHierarchy);
        }

        [Fact]
        public void RemoteSwitchesAreSetFromTheServerReply()
        {
            FreshLaunch();
            using (Session s = new Session())
            {
                s.Run("wait 1");
                // Each check is a substring match on a recorded request, so the order of the query
                // values does not matter.
                Assert.Contains(StubServer.Requests, r => r.Contains("/s/SwitchingState.aspx") && r.Contains("gameid=1111") && r.Contains("platid=104") && r.Contains("versionnumber=1100"));
                // The reply turns both switches on and sets the rate to 100. These differ from the
                // FreshLaunch values, which shows the reply was applied.
                Assert.True(Const.autoVedio);
                Assert.True(Const.table_screen);
                Assert.Equal(100, Const.table_screen_rate);
                Assert.False(Const.forceToExit);
            }
        }

        [Fact]
        public void WithTheServerOffTheErrorIsLoggedTheDefaultsStayAndThePromoPageIsOffline()
        {
            FreshLaunch();
            // With the stub stopped and the variable set, the app's request fails. The finally
            // block clears the variable even when an assertion throws, so later tests in the
            // process do not see it.
            StubServer.Stop();
            Environment.SetEnvironmentVariable("GAME_SERVER_OFF", "1");
            try
            {
                using (Session s = new Session())
                {
                    s.Run("wait 3", "click ButtonMoreGames", "wait 1");
                    Assert.Equal("MainMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                    Assert.Contains("Connection refused", s.Log);
                    Assert.False(Const.autoVedio || Const.table_screen);
                    Assert.Equal(50, Const.table_screen_rate);
                    // With no data loaded the interstitial never opens, and the page shows its
                    // offline content instead of the online one.
                    Assert.DoesNotContain("Opening Cross Promo Interstitial", s.Log);
                    Assert.True(Active("CrossPromoPageOffline"));
                    Assert.False(Active("CrossPromoPageOnline"));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("GAME_SERVER_OFF", null);
            }
        }

        [Fact]
        public void StoreShowsThePacksAndAPackOrTheAdButtonPaysThroughTheVideo()
        {
            using (Session s = new Session())
            {
                s.Run("wait 2", "click ButtonStore", "wait 1");
                // Pack 3 shows its amount with a bonus, while pack 1 is expected to show no bonus
                // text at all.
                Assert.Equal("3750", Session.TextOf("StorePack3Amount"));
                Assert.Equal("+25%", Session.TextOf("StorePack3Bonus"));
                Assert.Equal("600", Session.TextOf("StorePack1Amount"));
                Assert.Null(Session.TextOf("StorePack1Bonus"));
                Assert.Equal("50", Session.TextOf("StoreAdSCAmount"));
                Assert.True(Active("StoreButtonDash"));

                // Worked numbers from this baseline: pack 3 adds 3750, then the ad button adds the
                // 50 shown on it, giving sc + 3800.
                int sc = ResourceManager.CurrentSCAmount;
                s.Run("click StoreButtonPack3", "wait 0.5");
                Assert.Equal(sc + 3750, ResourceManager.CurrentSCAmount);
                s.Run("click StoreButtonAdSC", "wait 0.5");
                Assert.Equal(sc + 3800, ResourceManager.CurrentSCAmount);
                Assert.True(Active("VideoResultSuccess"));
                Assert.Equal("50", Session.TextOf("VideoResultAmount"));

                // Closing both pages must leave the menu's store button active again.
                s.Run("click VideoResultClose", "wait 0.5", "click StoreClose", "wait 1");
                Assert.False(Active("StoreContent"));
                Assert.False(Active("VideoResultContent"));
                Assert.True(Active("ButtonStore"));
            }
        }

        [Fact]
        public void TheDashItemStaysBoughtAcrossRuns()
        {
            string prefs;
            using (Session s = new Session())
            {
                // The first session's prefs file is kept so the second session starts from its
                // saved data, as a relaunch would.
                prefs = s.PrefsFile;
                s.Run("wait 2", "click ButtonStore", "wait 1");
                Assert.True(Active("StoreDashPrice"));
                s.Run("click StoreButtonDash", "wait 0.2");
                Assert.True(SaveData.IsDashPurchased());
            }
            using (Session s = new Session(prefs))
            {
                s.Run("wait 2", "click ButtonStore", "wait 1");
                Assert.True(Active("StoreDashBought"));
                Assert.False(Active("StoreDashPrice"));
                // After the relaunch the dash shows as bought and its buy button no longer
                // responds.
                Assert.False(Session.Find<UnityEngine.UI.Button>("StoreButtonDash").interactable);
            }
        }

        [Fact]
        public void RewardedVideoPaysOnceOnlyForName1OrTheAutoVideoRoll()
        {
            using (Session s = new Session())
            {
                s.Run("wait 2");
                int paid = 0;
                // The assertion right after each PlayAdsVideo call needs the reward callback to
                // have run before the call returns.
                AdsManagerInfo.Instance.PlayAdsVideo(() => paid++, "1");
                Assert.Equal(1, paid);
                // A repeated close message cannot pay twice.
                AdsManagerInfo.Instance.ReceiveJavaMessage("{\"cmd\":\"8\",\"flag\":\"1\"}");
                Assert.Equal(1, paid);
                // With autoVedio off, the name "game" pays nothing. With it on and the rate at 100
                // the callback runs, bringing paid to 2. These statics are left changed, and tests
                // that depend on them call FreshLaunch first.
                Const.autoVedio = false;
                AdsManagerInfo.Instance.PlayAdsVideo(() => paid++, "game");
                Assert.Equal(1, paid);
                Const.autoVedio = true;
                Const.table_screen_rate = 100;
                AdsManagerInfo.Instance.PlayAdsVideo(() => paid++, "game");
                Assert.Equal(2, paid);
            }
        }

        [Fact]
        public void CrossPromoInterstitialOpensAfterTheDataLoadsAndThePageListsTheOtherGames()
        {
            FreshLaunch();
            string prefs;
            using (Session s = new Session())
            {
                prefs = s.PrefsFile;
                s.Run("wait 2");
                Assert.Contains("Opening Cross Promo Interstitial...", s.Log);
                Assert.StartsWith("Promo ", Session.TextOf("CrossPromoInterstitialItemTitle"));
                Assert.True(Active("CrossPromoInterstitialContent"));

                s.Run("click CrossPromoInterstitialClose", "wait 1", "click ButtonMoreGames", "wait 1");
                // Passing false skips inactive items, so only the shown entries are compared, in
                // hierarchy order.
                CrossPromotionItem[] items = Session.Find<CrossPromotionPage>().m_itemParent.GetComponentsInChildren<CrossPromotionItem>(false);
                Assert.Equal(new[] { "Promo OneCrossPromo", "Promo TwoCrossPromo" }, items.Select(i => i.name).ToArray());
                // Every item's placeholder must hold a sprite whose texture is 64 pixels wide.
                Assert.All(items, i => Assert.Equal(64, i.m_imagePlaceHolder.sprite.texture.width));
                // Each link is the button's label and URL joined by one space, and is matched
                // whole below.
                string[] links = items.SelectMany(i => i.GetComponentsInChildren<CrossPromotionButton>()).Select(b => b.m_text.text + " " + b.m_url).ToArray();
                Assert.Contains("Download https://store.example/app/details?id=com.example.promoone", links);
                Assert.Contains("Facebook https://facebook.example/studio", links);
                // After an IAP purchase is saved, a relaunch from the same prefs with fresh
                // statics keeps the promotion initialized but no longer opens the interstitial.
                SaveData.SaveHasBoughtIAP();
            }
            FreshLaunch();
            using (Session s = new Session(prefs))
            {
                s.Run("wait 2");
                Assert.True(CrossPromotion.IsInitialized);
                Assert.DoesNotContain("Opening Cross Promo Interstitial", s.Log);
            }
        }

        [Fact]
        public void CrossPromoSquareShowsInTheMenuOnceItsIntervalOfPlaysIsReached()
        {
            FreshLaunch();
            using (Session s = new Session())
            {
                s.Run("wait 3");
                // With an interval of 2, a count of 1 leaves the square hidden. A count of 2 shows
                // it on the next menu load and resets the count to 0. A click on it then closes
                // it.
                Assert.Equal(2, CrossPromotion.SquareInterval);
                Assert.False(Active("CrossPromoSquareContent"));

                GameManager.GameplaysSinceLastCrossPromoSquare = 1;
                SceneController.LoadMainMenu();
                s.Run("wait 3");
                Assert.False(Active("CrossPromoSquareContent"));

                GameManager.GameplaysSinceLastCrossPromoSquare = 2;
                SceneController.LoadMainMenu();
                s.Run("wait 3");
                Assert.True(Active("CrossPromoSquareContent"));
                Assert.NotNull(Session.Find<UnityEngine.UI.Image>("CrossPromoSquareImage").sprite);
                Assert.Equal(0, GameManager.GameplaysSinceLastCrossPromoSquare);
                s.Run("click CrossPromoSquare");
                Assert.False(Active("CrossPromoSquareContent"));
            }
        }

        [Fact]
        public void GameOverWritesTheScreenshotAsPngAndShareHandsItToNativeShare()
        {
            using (Session s = new Session())
            {
                string file = Application.persistentDataPath + "/Screenshot.png";
                // Deleting first makes the later read prove the file was written during this run.
                // File.Delete raises no error for a missing file.
                File.Delete(file);
                s.Run("wait 2");
                // CurrentLevel is set by hand because the level is loaded directly, not through
                // its menu button.
                GameManager.CurrentLevel = LevelDefinitions.LevelDefinitionsDict["Ep001Level001"];
                SceneController.LoadSceneWithLoadingScreen("Ep001Level001");
                s.Run("wait 3");
                SingletonBehaviour<IngameUIManager>.Instance.ShowGameover();
                s.Run("wait 0.5");
                byte[] png = File.ReadAllBytes(file);
                // A PNG file's first four bytes are 0x89 followed by the letters PNG.
                Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4).ToArray());
                Assert.NotNull(Session.Find<UnityEngine.UI.Image>("Screenshot").sprite);

                // The achievements and leaderboards clicks come before the share click. The log
                // must then name the same file the game-over screen wrote.
                s.Run("click GameOverMenuButton", "wait 3", "click ButtonAchievements", "click ButtonLeaderboards", "click ButtonShare");
                Assert.Contains("NativeShare: share", s.Log);
                Assert.Contains("file=" + file, s.Log);
            }
        }
    }
}
