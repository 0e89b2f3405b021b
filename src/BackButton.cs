/*
 * When Escape is pressed, this component fires the click of the Button on its own GameObject. If
 * an overlapRect is set and overlaps the button, the click only fires while that overlapping
 * object is inactive, so an open panel covering the button blocks it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackButton : MonoBehaviour
{
    private bool hasButton = false;
    public RectTransform overlapRect;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PressedBackButton();
        }
    }

    void PressedBackButton()
    {
        Button btn = GetComponent<Button>();
        if (btn != null)
        {
            if (btn.enabled)
            {
                if (overlapRect != null)
                {
                    // Compares the two RectTransforms' local-space rects.
                    if (gameObject.GetComponent<RectTransform>().rect.Overlaps(overlapRect.rect))
                    {
                        if (!overlapRect.gameObject.activeInHierarchy)
                            GetComponent<Button>().onClick.Invoke();
                    }
                    else
                        GetComponent<Button>().onClick.Invoke();
                }
                else
                    GetComponent<Button>().onClick.Invoke();
            }
        }
    }
}
