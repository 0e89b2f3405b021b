/*
 * Keeps open popups on a stack so that only the top one shows. Requests are ignored while
 * m_popupActing is true; popups set it during their transitions. Opening over another popup closes
 * the top one first and pushes the new one after that close ends. Closing the top pops it and
 * reopens the one below after the close ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupManager : MonoBehaviour
{
    /// <summary>
    /// A non-generic Stack, so every entry is cast back to Popup when read.
    /// </summary>
    private Stack m_popups;
    private bool m_popupActing;

    private void Start()
    {
        m_popups = new Stack();
    }

    public void OpenPopup(Popup popup, bool popSelf = false)
    {
        if (m_popupActing || !popup.ReadyToOpen)
            return;

        bool pushToPopUps = true;

        if (m_popups.Count > 0)
        {
            // Asking to open the popup already on top does nothing.
            if (popup == (Popup)m_popups.Peek())
                return;

            pushToPopUps = false;
            ClosePreviousAndOpenNewPopup(popup);

            if (popSelf)
                m_popups.Pop();
        }

        if (!pushToPopUps)
            return;

        PushPopup(popup);
    }

    private void PushPopup(Popup popup)
    {
        m_popups.Push(popup);
        popup.Open();
    }

    public void CloseTopPopup()
    {
        if (m_popups.Count <= 0 || m_popupActing)
            return;

        Popup popup = (Popup)m_popups.Peek();
        popup.Close();
        // The popup is popped at once, even though its close animation may still be playing.
        m_popups.Pop();
        
        if (m_popups.Count > 0)
        {
            OpenPrevious();
        }
    }

    private void OpenPrevious()
    {
        Popup popup = (Popup)m_popups.Peek();
        StartCoroutine(OpenPreviousRoutine(popup));
    }

    IEnumerator OpenPreviousRoutine(Popup popup)
    {
        while (m_popupActing)
            yield return null;

        popup.Open();
    }

    public void ClearPopupStack()
    {
        // Only the top popup needs closing, since each lower one was closed when another opened
        // over it.
        ClosePrevious();

        m_popups.Clear();
    }

    private void ClosePrevious()
    {
        if (m_popups.Count <= 0)
            return;

        Popup popup = (Popup)m_popups.Peek();
        popup.Close();
    }

    private void ClosePreviousAndOpenNewPopup(Popup newPopup)
    {
        if (m_popups.Count <= 0)
            return;

        Popup popup = (Popup)m_popups.Peek();
        popup.Close();

        StartCoroutine(ClosePreviousRoutine(newPopup));
    }

    IEnumerator ClosePreviousRoutine(Popup popup)
    {
        while (m_popupActing)
            yield return null;

        PushPopup(popup);
    }

    public void SetPopupActing(bool state)
    {
        m_popupActing = state;
    }
}
