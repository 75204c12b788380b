/*
 * Writes the attack-mode state into the first Text found on this object or its children.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugLables : MonoBehaviour
{

    public void SetAttackToggle(bool status)
    {
        if (status)
        {
            GetComponentsInChildren<Text>()[0].text = "Attack Mode is ON";
        }
        else
        {
            GetComponentsInChildren<Text>()[0].text = "Attack Mode is OFF";
        }
    }
}
