using UnityEngine;
using ALVORIA.CrossPromotion;

namespace Example
{
    public static partial class MainMenuScene
    {
        /// <summary>The cross-promotion interstitial, page and square under the menu's canvas.</summary>
        static CrossPromotionInterstitial BuildCrossPromotion(Transform canvas) { return null; }
    }
}
