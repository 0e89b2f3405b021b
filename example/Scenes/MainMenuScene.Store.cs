using UnityEngine;

namespace Example
{
    public static partial class MainMenuScene
    {
        /// <summary>The store page (InAppPurchasePage) with its popups, under the menu's canvas.</summary>
        static InAppPurchasePage BuildStore(Transform canvas) { return null; }
    }
}
