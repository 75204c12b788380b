using UnityEngine;

// attach this to all buttons in the board or where ever you need clickable ones.
// change only the object layer accordingly,
// you can use different clickable layers with different masks and react on different click events in your scenes choicefully !
public class button : MonoBehaviour
{
    /// <summary>
    /// Needs a collider on this object for OnMouseDown to fire; the object name is passed as the
    /// argument, and nothing fails if no parent handles ButtonPressed.
    /// </summary>
    void OnMouseDown()
    {
        SendMessageUpwards("ButtonPressed", name, SendMessageOptions.DontRequireReceiver);
    }
}
