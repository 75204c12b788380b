/*
 * Button handlers that send end-turn and end-phase requests by message name to this object and its
 * ancestors, with no error if nothing handles them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class IngameButtons : MonoBehaviour
{
    public void ButtonEndCurrentTurn()
    {
        SendMessageUpwards("EndCurrentTurn", SendMessageOptions.DontRequireReceiver);
    }
    public void ButtonEndCurrentPhase()
    {
        SendMessageUpwards("EndCurrentPhase", SendMessageOptions.DontRequireReceiver);
        EventSystem.current.SetSelectedGameObject(null);
    }
}
