/*
 * Downloads a JSON list of promoted items and each item's image, takes this game's own entry
 * (matched by ID) for its ad and square settings, then marks itself initialized and raises
 * OnInitialized. Start sets offline interval defaults and starts two coroutines side by side.
 * LoadData does the download. Timer stops LoadData after ten seconds, unless LoadData finishes
 * first and stops the timer. The loaded Data and the settings live in static fields, so
 * GetRandomPromoItem and GetLinkData read them without an instance, and both need Data to have
 * been loaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding.Serialization.JsonFx;

namespace ALVORIA.CrossPromotion
{
    public class CrossPromotion : SingletonBehaviour<CrossPromotion>
    {
        /// <summary>
        /// Raised only at the end of a successful LoadData. A timeout, failed request or failed
        /// parse leaves it unraised and IsInitialized false.
        /// </summary>
        public static System.Action OnInitialized;

        [Space(20)]
        [Tooltip("ID used for filtering self from server data.")]
        public string ID;

        /// <summary>
        /// Assigned as soon as the JSON parses, even if the image loads later time out, so a
        /// non-null Data does not mean IsInitialized is true.
        /// </summary>
        public static Data Data;
        private static bool m_dataLoaded;

        /// <summary>
        /// Holds the matching entry's online values after a load; with no matching entry the
        /// intervals keep the defaults that Start set.
        /// </summary>
        public static int AdInterval;
        public static bool InterstitialEnabled;
        public static bool SquareEnabled;
        public static int SquareInterval;

        /// <summary>
        /// Offline values, used when the download fails or finds no entry for this ID.
        /// </summary>
        private int m_adIntervalDefault = 5;
        private int m_squareIntervalDefault = 4;

        private float m_timer;
        /// <summary>
        /// Seconds of Time.deltaTime that Timer allows for the whole chain of JSON and image
        /// requests before stopping it.
        /// </summary>
        private float m_timeOutTime = 10;

        /// <summary>
        /// Each coroutine keeps the other's handle so that whichever finishes first can stop the
        /// other.
        /// </summary>
        private Coroutine m_loadRoutine;
        private Coroutine m_timeOutRoutine;

        public static bool IsInitialized { get { return m_dataLoaded; } }
        private static bool m_debugEnabled = false;

        private void Start()
        {
            // The defaults are set before the IsInitialized check, so the intervals have values
            // from the first frame whether or not a download ever succeeds.
            SquareInterval = m_squareIntervalDefault;
            if (m_debugEnabled) Debug.Log("SquareInterval set to offline value: " + SquareInterval);

            AdInterval = m_adIntervalDefault;
            if (m_debugEnabled) Debug.Log("AdInterval set to offline value: " + AdInterval);

            if (IsInitialized)
                return;

            // LoadData runs up to its first yield inside StartCoroutine, before m_timeOutRoutine
            // is assigned; it reads that handle only at its end, when it is already set.
            m_loadRoutine = StartCoroutine(LoadData());
            m_timeOutRoutine = StartCoroutine(Timer());
        }

        private IEnumerator LoadData()
        {
            if (IsInitialized)
                yield break;

            if (m_debugEnabled) Debug.Log("Downloading cross promotion data.");

            WWW dataLoad = null;
            try
            {
                dataLoad = new WWW("http://studio.example/crosspromotion/crosspromo.json");
            }
            catch (System.Exception e)
            {
                if (m_debugEnabled) Debug.Log("Catching WWW error with exception: " + e.Message);
                yield break;
            }

            // This wait sits outside the try blocks because C# forbids yield return inside a try
            // that has a catch clause.
            yield return dataLoad;

            try
            {
                // If parsing throws, Data keeps whatever value it had before and the routine ends
                // quietly.
                Data = JsonReader.Deserialize<Data>(dataLoad.text);
            }
            catch (System.Exception)
            {
                if (m_debugEnabled) Debug.Log("JSON parsing failed.");
                yield break;
            }

            if (Data == null || dataLoad == null)
            {
                if (m_debugEnabled) Debug.Log("Couldn't load cross promotion data, stopping.");
                yield break;
            }

            if (m_debugEnabled) Debug.Log("Downloaded Json data for cross promotion.");

            // Load sprites
            foreach (var itemData in Data.ItemData)
            {
                if (m_debugEnabled) Debug.Log("Downloading cross promotion image for " + itemData.Title);

                // Images load one after another, and the whole sequence counts against the same
                // ten-second timeout.
                WWW imageLoad = new WWW(itemData.ImagePath);
                yield return imageLoad;

                Texture2D tex = imageLoad.texture;
                // The rect covers the full texture, and the pivot at Vector2.zero is the sprite's
                // bottom-left corner.
                itemData.Sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
            }

            bool idMatch = false;
            foreach (var itemData in Data.ItemData)
            {
                // The first item whose ID equals this component's ID wins; any later duplicates
                // are ignored.
                if (itemData.ID == ID)
                {
                    AdInterval = System.Convert.ToInt32(itemData.AdInterval);

                    // The flags are strings compared to exactly "true", so "True" or "1" reads as
                    // false.
                    SquareEnabled = (itemData.SquareEnabled == "true");
                    SquareInterval = System.Convert.ToInt32(itemData.SquareInterval);

                    InterstitialEnabled = (itemData.InterstitialEnabled == "true");

                    idMatch = true;
                    break;
                }
            }

            // With no match, the intervals keep their offline defaults, the square is forced on,
            // and InterstitialEnabled keeps its previous value.
            if (!idMatch)
            {
                if (m_debugEnabled) Debug.LogWarning("Game ID of " + ID + " wasn't found in downloaded Cross Promodata!");
                //Square enabled when data not found.
                SquareEnabled = true;
            }
            else
            {
                if (m_debugEnabled) Debug.Log("Ad Interval set to: " + CrossPromotion.AdInterval);
                if (m_debugEnabled) Debug.Log("Cross promo InterstitialEnabled: " + CrossPromotion.InterstitialEnabled);
                if (m_debugEnabled) Debug.Log("Cross promo Square enabled: " + CrossPromotion.SquareEnabled);
                if (m_debugEnabled) Debug.Log("Cross promo SquareInterval set to online value: " + CrossPromotion.SquareInterval);
            }

            // IsInitialized is true before the listeners run, so they can rely on it.
            m_dataLoaded = true;

            if (OnInitialized != null)
            {
                OnInitialized();
            }

            // Stopping the timer here keeps it from later calling StopCoroutine on a routine that
            // has already finished.
            if (m_timeOutRoutine != null)
                StopCoroutine(m_timeOutRoutine);

            yield break;
        }

        /// <summary>
        /// Counts scaled time, so with Time.timeScale at 0.5 the ten-second limit takes twenty real
        /// seconds.
        /// </summary>
        IEnumerator Timer()
        {
            while (true)
            {
                m_timer += Time.deltaTime;
                if (m_timer > m_timeOutTime)
                    break;
                yield return null;
            }
            if (m_loadRoutine != null)
                StopCoroutine(m_loadRoutine);

            if (m_debugEnabled) Debug.Log("Loading Cross Promotion data timed out.");
        }

        /// <summary>
        /// Skips this game's own entry, skips non-"game" items when onlyDisplayItems is set, and
        /// checks the platform flags on Android and iOS; every other platform, including the
        /// editor, keeps all remaining items. The result is a priority-weighted pick.
        /// </summary>
        public static ItemData GetRandomPromoItem(bool onlyDisplayItems = false)
        {
            List<ItemData> items = new List<ItemData>();

            RuntimePlatform platform = Application.platform;
            foreach (var itemData in Data.ItemData)
            {
                if (itemData.ID == SingletonBehaviour<CrossPromotion>.Instance.ID)
                    continue;

                if (onlyDisplayItems && itemData.Type != "game")
                    continue;

                if (platform == RuntimePlatform.Android)
                {
                    if (itemData.ShowOnAndroid == "true")
                        items.Add(itemData);
                }
                else if (platform == RuntimePlatform.IPhonePlayer)
                {
                    if (itemData.ShowOnIOS == "true")
                        items.Add(itemData);
                }
                else
                {
                    items.Add(itemData);
                }
            }

            int totalPriority = 0;
            foreach (var item in items)
            {
                totalPriority += System.Convert.ToInt32(item.Priority);
            }

            // Example: priorities 2 and 3 give a total of 5 and random 0 to 4; 0 to 1 pick the
            // first item and 2 to 4 the second, each in proportion to its priority; an item of
            // priority zero is never picked. Returns null when the list is empty or all
            // priorities are zero.
            int random = UnityEngine.Random.Range(0, totalPriority);
            int tally = 0;
            foreach (var item in items)
            {
                tally += System.Convert.ToInt32(item.Priority);
                if (random < tally)
                {
                    return item;
                }
            }

            if (m_debugEnabled) Debug.LogWarning("Couldn't find a Cross Promo object!");

            return null;
        }

        //return[0] = button text.
        //return[1] = button URL.
        public static string[] GetLinkData(Link link, ItemData item)
        {
            // These defaults are returned for an unknown link type, and the URL stays at its
            // default for a download link on any platform other than iOS, the Windows editor or
            // Android.
            string[] output = new string[] { "Default", "www.studio.example" };

            if (link.Type == "download")
            {
                output[0] = Link.TypeDownloadText;

                // The Windows editor gets the iOS store URL, so a download link also resolves when
                // testing in the editor.
                if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WindowsEditor)
                {
                    output[1] = item.URLDownloadIOS;
                }
                else if (Application.platform == RuntimePlatform.Android)
                {
                    output[1] = item.URLDownloadAndroid;
                }
            }
            else if (link.Type == "youtube")
            {
                output[0] = Link.TypeYoutubeText;

                output[1] = item.URLYoutube;
            }
            else if (link.Type == "facebook")
            {
                output[0] = Link.TypeFacebookText;

                // Facebook and Twitter URLs come from the top level of Data, not from the item, so
                // they are the same for every item.
                output[1] = Data.URLFacebook;
            }
            else if (link.Type == "twitter")
            {
                output[0] = Link.TypeTwitterText;

                output[1] = Data.URLTwitter;
            }
            else
            {
                if (m_debugEnabled) Debug.LogWarning("Link Type not defined!");
            }

            return output;
        }
    }


}
