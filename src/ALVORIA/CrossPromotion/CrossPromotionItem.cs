/*
 * Fills one promo card with its image, title, description and a button for each link.
 * CrossPromotionInterstitial and CrossPromotionPage both fill cards through these setters.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ALVORIA.CrossPromotion
{
    public class CrossPromotionItem : MonoBehaviour {

        public Image m_imagePlaceHolder;
        public Text m_title;
        public Text m_description;

        public GameObject m_buttonPrefab;
        public Transform m_buttonContainer;

        public void SetImage(Sprite sprite)
        {
            m_imagePlaceHolder.sprite = sprite;
        }

        public void SetTexts(string title, string desc)
        {
            m_title.text = title;
            m_description.text = desc;
        }

        /// <summary>
        /// Needs at least two strings, and only the first two are used; a shorter array throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void CreateButton(string[] strings)
        {
            var instance = Instantiate(m_buttonPrefab);
            instance.transform.SetParent(m_buttonContainer);
            instance.transform.localScale = Vector3.one;
            // The scale is reset after SetParent, and the button is moved to the container's world
            // position, which leaves any layout group on the container to arrange it.
            instance.transform.position = m_buttonContainer.position;

            var button = instance.GetComponent<CrossPromotionButton>();
            button.SetTexts(strings[0], strings[1]);
        }
    }
}
