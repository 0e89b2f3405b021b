/*
 * Holds the promotion data that CrossPromotion hands out: social links plus one ItemData per
 * promoted game. Every flag and interval is a plain string, and the item's Sprite and button Links
 * travel with it to the display classes.
 */
using UnityEngine;

namespace ALVORIA.CrossPromotion
{
    public class Data
    {
        public string URLFacebook;
    	public string URLTwitter;
        public ItemData[] ItemData;
    }

    public class ItemData
    {
        public string AdInterval;
        public string InterstitialEnabled;
        public string SquareEnabled;
        public string SquareInterval;

        public string ID;
        public string Priority;
    	public string Title;
    	public string Description;
    	public string ImagePath;
    	/// <summary>
    	/// CrossPromotionPage lists an item only when this field is exactly the string "true" and
    	/// the player is on that platform.
    	/// </summary>
    	public string ShowOnAndroid;
        public string ShowOnIOS;
        public string Type;
    	public string URLDownloadIOS;
    	public string URLDownloadAndroid;
        public string URLYoutube;
        public Sprite Sprite;

    	public Link[] Buttons;
    }
}
