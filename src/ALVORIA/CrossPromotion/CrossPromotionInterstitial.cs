/*
 * A popup that fills one CrossPromotionItem with a random non-square promo item and its buttons.
 * Initialize runs after base.Open on every open, but it fills the item only once.
 */
namespace ALVORIA.CrossPromotion
{
    public class CrossPromotionInterstitial : Popup {

        public CrossPromotionItem m_crossPromotionItem;
        bool m_initialized;

        public override void Start()
        {
            base.Start();
        }

        public override void Open()
        {
            base.Open();
            Initialize();
        }

        void Initialize()
        {
            if(m_initialized)
                return;

            var data = CrossPromotion.GetRandomPromoItem(false);

            if(data == null)
                return;

            // Set after the data check, so an open that finds no item fills it on a later open.
            m_initialized = true;

            m_crossPromotionItem.gameObject.name = data.Title + "CrossPromo";

            m_crossPromotionItem.SetTexts(data.Title, data.Description);
            m_crossPromotionItem.SetImage(data.Sprite);

            // Each Link becomes one button, using the string array that GetLinkData builds from
            // the link and the item. If Buttons is null, this loop throws.
            foreach(var link in data.Buttons)
            {
                var linkData = CrossPromotion.GetLinkData(link, data);
                m_crossPromotionItem.CreateButton(linkData);
            }
        }
    }
}
