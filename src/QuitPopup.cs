/*
 * Popup whose QuitGame handler closes the application through Application.Quit.
 */
using UnityEngine;

public class QuitPopup : Popup
{
    public void QuitGame()
    {
        Application.Quit();
    }
}
