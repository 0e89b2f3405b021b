/*
 * Holds a promotion button's label and target URL, which SetTexts writes together.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ALVORIA.CrossPromotion
{
    public class CrossPromotionButton : MonoBehaviour
    {
        public Text m_text;
        public string m_url;

        public void SetTexts(string text, string url)
        {
            m_text.text = text;
            m_url = url;
        }

        public void OnClick()
        {
        }
    }
}
