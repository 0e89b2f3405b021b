/*
 * Connects its Button's click to closing whichever popup is on top of the scene PopupManager's
 * stack.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class PopupCloseButton : MonoBehaviour {
    private PopupManager m_popupManager;

    private void Start()
    {
        m_popupManager = FindObjectOfType<PopupManager>();
        GetComponent<Button>().onClick.AddListener(Close);
    }

    private void Close()
    {
        m_popupManager.CloseTopPopup();
    }
}
