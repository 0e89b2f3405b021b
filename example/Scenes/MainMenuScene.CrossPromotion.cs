/*
 * Builds the main menu's cross-promotion UI from code and hands back only the interstitial for
 * MainMenu to hold. A link-button prefab is made first and passed into every promo item, both the
 * page's item prefab and the interstitial's single built-in item. The page and the square are
 * attached under the canvas but are not returned; the page is reached through the More games
 * button, which gets a reference to it.
 */
using UnityEngine;
using UnityEngine.UI;
using ALVORIA.CrossPromotion;

namespace Example
{
    public static partial class MainMenuScene
    {
        /// <summary>The cross-promotion interstitial, page and square under the menu's canvas.</summary>
        static CrossPromotionInterstitial BuildCrossPromotion(Transform canvas)
        {
            // The link prefab must exist before any promo item is built, because PromoItem stores
            // it in each item's m_buttonPrefab.
            GameObject buttonPrefab = Example.Build.Prefab("CrossPromoLink", go =>
            {
                go.AddComponent<Image>();
                go.AddComponent<Button>();
                go.AddComponent<CrossPromotionButton>().m_text = Example.Build.Text("CrossPromoLinkText", go.transform);
            });
            // The page gets its items from this prefab, so it only describes an item; the
            // interstitial below builds one item in place instead.
            GameObject itemPrefab = Example.Build.Prefab("CrossPromoItem", go => PromoItem(go, buttonPrefab));

            CrossPromotionInterstitial interstitial = Example.Build.Add<CrossPromotionInterstitial>("CrossPromoInterstitial", canvas);
            interstitial.m_content = Example.Build.Ui("CrossPromoInterstitialContent", interstitial.transform);
            // PromoItem names the item's children after this object, so they come out as
            // CrossPromoInterstitialItemImage, CrossPromoInterstitialItemTitle and so on.
            interstitial.m_crossPromotionItem = PromoItem(Example.Build.Ui("CrossPromoInterstitialItem", interstitial.m_content.transform), buttonPrefab);
            Example.Build.Button("CrossPromoInterstitialClose", interstitial.m_content.transform, null, "Close").gameObject.AddComponent<PopupCloseButton>();

            CrossPromotionPage page = Example.Build.Add<CrossPromotionPage>("CrossPromoPage", canvas);
            page.m_content = Example.Build.Ui("CrossPromoPageContent", page.transform);
            page.m_itemPrefab = itemPrefab;
            page.m_onlineContent = Example.Build.Ui("CrossPromoPageOnline", page.m_content.transform);
            page.m_itemParent = Example.Build.Ui("CrossPromoPageItems", page.m_onlineContent.transform).transform;
            page.m_offlineContent = Example.Build.Text("CrossPromoPageOffline", page.m_content.transform, "No connection").gameObject;
            Example.Build.Button("CrossPromoPageClose", page.m_content.transform, null, "Close").gameObject.AddComponent<PopupCloseButton>();
            // The only link from the menu to the page: PopupOpenButton is given the page as its
            // m_popup.
            Example.Build.Button("ButtonMoreGames", canvas, null, "More games").gameObject.AddComponent<PopupOpenButton>().m_popup = page;

            Button square = Example.Build.Button("CrossPromoSquare", canvas);
            // The display lives on the square button itself, and its content, image and animator
            // are all children of that button.
            CrossPromotionDisplay display = square.gameObject.AddComponent<CrossPromotionDisplay>();
            display.m_content = Example.Build.Ui("CrossPromoSquareContent", square.transform);
            display.m_image = Example.Build.Image("CrossPromoSquareImage", display.m_content.transform);
            display.m_animator = Example.Build.Animation(display.m_content, Example.Build.Anim("CrossPromoSquareAppear", 0.5f));

            // Only the interstitial goes back to Build, which stores it in MainMenu.CrossPromo.
            return interstitial;
        }

        /// <summary>One promo entry: image, title, description and the container of its link buttons.</summary>
        static CrossPromotionItem PromoItem(GameObject go, GameObject buttonPrefab)
        {
            // The child names come from go.name, so an object named CrossPromoItem gets
            // CrossPromoItemImage, CrossPromoItemTitle, CrossPromoItemDescription and
            // CrossPromoItemLinks.
            CrossPromotionItem item = go.AddComponent<CrossPromotionItem>();
            item.m_imagePlaceHolder = Example.Build.Image(go.name + "Image", go.transform);
            item.m_title = Example.Build.Text(go.name + "Title", go.transform);
            item.m_description = Example.Build.Text(go.name + "Description", go.transform);
            item.m_buttonContainer = Example.Build.Ui(go.name + "Links", go.transform).transform;
            // Every item shares the one link prefab it is given, and the links it creates go under
            // m_buttonContainer.
            item.m_buttonPrefab = buttonPrefab;
            return item;
        }
    }
}
