/*
 * Holds the type of one promo button, along with static label strings for the download, video,
 * Facebook and Twitter button types.
 */
namespace ALVORIA.CrossPromotion
{
    public class Link
    {
        public static string TypeDownloadText = "Download";
    	public static string TypeYoutubeText = "Watch Video";
    	public static string TypeFacebookText = "Facebook";
        public static string TypeTwitterText = "Twitter";

        public string Type;
    }
}
