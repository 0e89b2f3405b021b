/*
 * A popup that lists every promo item for the current platform except this game's own. Each open
 * first hides both content roots and then shows one of them. The offline root shows when
 * CrossPromotion is not initialized. Otherwise the online root shows, and the item cards and their
 * buttons are built only on the first online open.
 */
using UnityEngine;

namespace ALVORIA.CrossPromotion
{
    public class CrossPromotionPage : Popup
    {
        public GameObject m_itemPrefab;
        public Transform m_itemParent;
        public GameObject m_onlineContent;
        public GameObject m_offlineContent;
        /// <summary>
        /// True once the list has been built, so later opens show it again without duplicating the
        /// cards.
        /// </summary>
        bool m_initialized;

        public override void Open()
        {
            AnalyticsManager.ReportCustomEvent("CrossPromoPageOpened");
            base.Open();
            Initialize();
        }

        void Initialize()
        {
            m_onlineContent.SetActive(false);
            m_offlineContent.SetActive(false);

            // The offline root shows and m_initialized stays false, so the list can still be built
            // on a later open after CrossPromotion has initialized.
            if(!CrossPromotion.IsInitialized)
            {
                m_offlineContent.SetActive(true);
            }
            else
            {
                if(m_initialized)
                {
                    m_onlineContent.SetActive(true);
                    return;
                }

                m_onlineContent.SetActive(true);
                m_initialized = true;

                foreach (var item in CrossPromotion.Data.ItemData)
                {
                    // Skips the entry whose ID matches CrossPromotion.Instance.ID.
                    if(item.ID != CrossPromotion.Instance.ID)
                    {
                        // && binds tighter than ||, so this reads (Android flag and Android) or
                        // (iOS flag and iPhone) or editor. In the Windows editor every item other
                        // than the game's own is listed, whatever its flags are.
                        if (item.ShowOnAndroid == "true" && Application.platform == RuntimePlatform.Android || item.ShowOnIOS == "true" && Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WindowsEditor)
                        {
                            var instance = Instantiate(m_itemPrefab);
                            instance.name = item.Title + "CrossPromo";
                            instance.transform.SetParent(m_itemParent);
                            instance.transform.localScale = Vector3.one;
                            instance.transform.position = m_itemParent.position;

                            var crossPromotionItem = instance.GetComponent<CrossPromotionItem>();
                            crossPromotionItem.SetTexts(item.Title, item.Description);
                            crossPromotionItem.SetImage(item.Sprite);

                            foreach (var link in item.Buttons)
                            {
                                var linkData = CrossPromotion.GetLinkData(link, item);
                                crossPromotionItem.CreateButton(linkData);
                            }
                        }
                    }
                }
            }
        }
    }
}
