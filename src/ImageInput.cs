/*
 * Turns pointer events on a UI image into direction input for the player car. Pressing or sliding
 * onto the image counts as down, and releasing or sliding off counts as up.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ImageInput : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler {

    public Direction m_direction;

    public void OnPointerDown( PointerEventData data ) {
        SingletonBehaviour<PlayerCar>.Instance.OnInputDown( m_direction );
    }

    public void OnPointerUp( PointerEventData data ) {
        SingletonBehaviour<PlayerCar>.Instance.OnInputUp( m_direction );
    }

    /// <summary>
    /// Because entering counts as a press, a finger dragged from one direction image to another
    /// switches input without lifting.
    /// </summary>
    public void OnPointerEnter( PointerEventData data ) {
        SingletonBehaviour<PlayerCar>.Instance.OnInputDown( m_direction );
    }

    public void OnPointerExit( PointerEventData data ) {
        SingletonBehaviour<PlayerCar>.Instance.OnInputUp( m_direction );
    }
}
