/*
 * Builds the store page and returns it. InAppPurchasePage is given its own camera, one content,
 * and within that a store content split into an online part and an offline part. The online part
 * holds four soft-currency pack buttons, the Unlimited Dash button and a watch-video-for-SC
 * button. The purchasing and video-result popups are built under the store root and assigned to
 * the page. BuildStore ends by adding the share and social buttons to the menu canvas, not to the
 * store.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class MainMenuScene
    {
        /// <summary>The store page (InAppPurchasePage) with its popups, under the menu's canvas.</summary>
        static InAppPurchasePage BuildStore(Transform canvas)
        {
            GameObject root = Example.Build.Ui("StorePage", canvas);
            root.AddComponent<Camera>();
            InAppPurchasePage page = root.AddComponent<InAppPurchasePage>();
            // The store lives in this scene's canvas, so, like the other pages here, it does not
            // persist across scene loads.
            page.m_dontDestroyOnLoad = false;

            // The whole store, including the dash popup, sits under m_content, and the purchase
            // popups sit beside it under root.
            page.m_content = Example.Build.Ui("StoreContent", root.transform, false);
            page.m_storeContent = Example.Build.Ui("StoreItems", page.m_content.transform, false);
            page.m_storeOnline = Example.Build.Ui("StoreOnline", page.m_storeContent.transform);
            page.m_storeOffline = Example.Build.Ui("StoreOffline", page.m_storeContent.transform);
            Example.Build.Text("StoreOfflineText", page.m_storeOffline.transform, "Store not available");
            Transform online = page.m_storeOnline.transform;

            // Runs i from 1 to 4, so the IAP_ID casts use values 1 to 4.
            for (int i = 1; i <= 4; i++)
            {
                Button button = Example.Build.Button("StoreButtonPack" + i, online);
                ButtonBuyIAPSCPack pack = button.gameObject.AddComponent<ButtonBuyIAPSCPack>();
                pack.m_iap = (IAPDefinitions.IAP_ID)i;
                // Enum arithmetic walks forward from SCPack01: for i = 3 the item is SCPack01 + 2.
                // This relies on the four pack items following each other in the enum.
                pack.m_iapItem = IAPItem.SCPack01 + (i - 1);
                pack.m_amountText = Example.Build.Text("StorePack" + i + "Amount", button.transform);
                // The first pack is the default one, without bonus.
                if (i > 1)
                    pack.m_bonusText = Example.Build.Text("StorePack" + i + "Bonus", button.transform);
                // Each pack button is given its own component's Buy as a listener, so one click
                // buys only that pack.
                button.onClick.AddListener(pack.Buy);
            }

            Button dashButton = Example.Build.Button("StoreButtonDash", online, null, "Unlimited Dash");
            ButtonBuyIAPDash dash = dashButton.gameObject.AddComponent<ButtonBuyIAPDash>();
            dash.m_iapItem = IAPItem.UnlimitedDash;
            // Two texts are children of the dash button: the price text and the Bought content.
            dash.m_priceText = Example.Build.Text("StoreDashPrice", dashButton.transform, "Buy");
            dash.m_boughtContent = Example.Build.Text("StoreDashBought", dashButton.transform, "Bought").gameObject;
            dashButton.onClick.AddListener(dash.Buy);

            // The video button calls ShowAdToGetSC on the page. The amount it shows is a child
            // text that the page keeps in m_adSCText.
            Button adButton = Example.Build.Button("StoreButtonAdSC", online, page.ShowAdToGetSC, "+ SC (video)");
            page.m_adSCText = Example.Build.Text("StoreAdSCAmount", adButton.transform);

            Example.Build.Button("StoreClose", page.m_storeContent.transform, page.Close, "Close");

            page.m_dashPopup = Example.Build.Ui("StoreDashPopup", page.m_content.transform, false);
            Example.Build.Text("StoreDashPopupText", page.m_dashPopup.transform, "Unlimited Dash");
            // The dash popup's close button calls the page's Close, just as the store's close
            // button does.
            Example.Build.Button("StoreDashPopupClose", page.m_dashPopup.transform, page.Close, "Close");

            PurchasingPopup purchasing = Example.Build.Add<PurchasingPopup>("PurchasingPopup", root.transform);
            purchasing.m_content = Example.Build.Ui("PurchasingContent", purchasing.transform);
            purchasing.m_contentInProgress = Example.Build.Text("PurchasingInProgress", purchasing.m_content.transform, "Purchasing...").gameObject;
            purchasing.m_contentSuccess = Example.Build.Text("PurchasingSuccess", purchasing.m_content.transform, "Purchase complete").gameObject;
            purchasing.m_contentFailed = Example.Build.Text("PurchasingFailed", purchasing.m_content.transform, "Purchase failed").gameObject;
            Example.Build.Button("PurchasingClose", purchasing.m_content.transform, null, "OK").gameObject.AddComponent<PopupCloseButton>();
            // Both popups are made with Add under root, and they close through PopupCloseButton
            // rather than through a page method.
            page.m_purchasingPopup = purchasing;

            VideoResultPopup video = Example.Build.Add<VideoResultPopup>("VideoResultPopup", root.transform);
            video.m_content = Example.Build.Ui("VideoResultContent", video.transform);
            video.m_successContent = Example.Build.Text("VideoResultSuccess", video.m_content.transform, "You got SC").gameObject;
            video.m_amountText = Example.Build.Text("VideoResultAmount", video.m_successContent.transform);
            video.m_failedContent = Example.Build.Text("VideoResultFailed", video.m_content.transform, "Video not watched").gameObject;
            Example.Build.Button("VideoResultClose", video.m_content.transform, null, "OK").gameObject.AddComponent<PopupCloseButton>();
            page.m_videoResultPopup = video;

            // The share and social buttons go under the menu canvas, so they exist only if the
            // store is built.
            ShareAndSocial(canvas);
            return page;
        }

        /// <summary>The share and social buttons (the share service is a persistent manager of Init).</summary>
        static void ShareAndSocial(Transform canvas)
        {
            // A lambda is used so that ShareToServices.Instance is looked up at click time, not
            // while the scene is being built.
            Example.Build.Button("ButtonShare", canvas, () => ShareToServices.Instance.Share(), "Share");
            Example.Build.Button("ButtonAchievements", canvas, null, "Achievements").gameObject.AddComponent<SocialButton>().m_type = SocialButton.Type.Achievements;
            Example.Build.Button("ButtonLeaderboards", canvas, null, "Leaderboards").gameObject.AddComponent<SocialButton>().m_type = SocialButton.Type.Leaderboards;
        }
    }
}
