/*
 * Connects its Button's click to asking the scene PopupManager to open the assigned popup; the
 * manager may ignore the request during a transition.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class PopupOpenButton : MonoBehaviour
{
    [Header("Drag any Popup from the scene here")]
    public Popup m_popup;
    private PopupManager m_popupManager;

    private void Start()
    {
        m_popupManager = FindObjectOfType<PopupManager>();
        GetComponent<Button>().onClick.AddListener(OpenPopup);
    }

    private void OpenPopup()
    {
        m_popupManager.OpenPopup(m_popup);
    }
}
