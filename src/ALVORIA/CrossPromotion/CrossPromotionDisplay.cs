/*
 * Shows a single promotional square for one random promo item and hides it again when tapped.
 * OnEnable resets the square to hidden, non-interactive and not blocking input. Open then picks an
 * item, picks the download URL for the platform, shows the sprite and plays the intro animation.
 * OnClick reports the tap to analytics and calls Close, which undoes what Open turned on.
 */
using ALVORIA;
using ALVORIA.CrossPromotion;
using UnityEngine;
using UnityEngine.UI;

namespace ALVORIA.CrossPromotion
{
    public class CrossPromotionDisplay : MonoBehaviour
    {
        public GameObject m_content;
        public Animation m_animator;
        public Image m_image;
        Button m_button;
        string m_url;
        /// <summary>
        /// Enabled only while the square is open, so touches reach the content behind it the rest
        /// of the time.
        /// </summary>
        Image m_inputImage; // To block raycast

        /// <summary>
        /// Set by Open and cleared by Close; Open returns early while it is true, so the item and
        /// analytics event are not replaced while the square is showing.
        /// </summary>
        bool m_opened;

        private void OnEnable()
        {
            m_content.SetActive(false);

            m_button = GetComponent<Button>();
            m_button.interactable = false;
            // The listener is added on every enable, so any earlier one is taken off first.
            m_button.onClick.RemoveListener(OnClick);
            m_button.onClick.AddListener(OnClick);

            m_inputImage = GetComponent<Image>();
            m_inputImage.enabled = false;
        }

        void OnClick()
        {
            AnalyticsManager.ReportCustomEvent("CrossPromoSquareClicked");
            Close();
        }

        public void Open()
        {
            // Nothing changes when square promos are switched off, when the square is already
            // open, or when no item is available.
            if (!CrossPromotion.SquareEnabled || m_opened)
            {
                return;
            }

            var randomData = CrossPromotion.GetRandomPromoItem(true);
            if(randomData == null)
            {
                return;
            }

            m_button.interactable = true;

            // The Windows editor takes the iOS branch, so testing in the editor uses
            // URLDownloadIOS.
            if ((Application.platform == RuntimePlatform.IPhonePlayer) || (Application.platform == RuntimePlatform.WindowsEditor))
            {
                m_url = randomData.URLDownloadIOS;
            }
            else
            {
                m_url = randomData.URLDownloadAndroid;
            }

            Debug.Log("Showing Cross Promotion Display for item " + randomData.ID);
            m_image.sprite = randomData.Sprite;
            m_content.SetActive(true);
            m_animator.Play();

            m_inputImage.enabled = true;

            m_opened = true;

            AnalyticsManager.ReportCustomEvent("CrossPromoSquareShown");
        }

        public void Close()
        {
            m_button.interactable = false;
            m_inputImage.enabled = false;
            m_content.SetActive(false);
            m_opened = false;
        }

    	void Update()
    	{
            // Pressing C goes through the same guards as any other Open call, so it does nothing
            // while the square is already open.
            if(Input.GetKeyDown(KeyCode.C))
            {
    		    Open();
            }
    	}
    }
}
