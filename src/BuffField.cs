/*
 * Edits one stat's temporary buff in a buff menu: the up and down buttons change buffValue, and
 * every change goes through UpdateAmount, which shows base plus buff and asks the parent
 * UnitBuffMenu to recompute the cost.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BuffField : MonoBehaviour
{
    public Button up;
    public TextMeshProUGUI amountDisplay;
    public Button down;
    public Image Label;
    public TextMeshProUGUI buffCost;
    public Color buffedStatColor = Color.green;

    public int baseValue { get; private set; }
    public int buffValue { get; private set; }

    /// <summary>
    /// Copies the stat's base value, clears any buff and refreshes the display.
    /// </summary>
    public void SetMeUp(Stat relativeStat, Sprite label)
    {
        baseValue = relativeStat.BaseValue;
        buffValue = 0;
        Label.sprite = label;
        UpdateAmount();
    }

    /// <summary>
    /// Clears the buff and the cost text only; the amount text and its colour stay until the next
    /// UpdateAmount.
    /// </summary>
    public void Reset()
    {
        buffValue = 0;
        buffCost.text = "0";
    }

    public void pressedDown()
    {
        if (buffValue > 0)
        {
            // Left Control steps by 5; a buff of 3 minus 5 gives -2, which is clamped to 0 below.
            if (Input.GetKey(KeyCode.LeftControl))
            {
                buffValue -= 5;
            }
            else
            {
                buffValue--;
            }
            if (buffValue < 0)
            {
                buffValue = 0;
            }
        }
        UpdateAmount();
    }
    public void pressedUp()
    {
        if (Input.GetKey(KeyCode.LeftControl))
        {
            buffValue += 5;
        }
        else
        {
            buffValue++;
        }
        UpdateAmount();
    }

    public void UpdateAmount()
    {
        amountDisplay.text = (baseValue + buffValue).ToString();

        GetComponentInParent<UnitBuffMenu>().UpdateCost();

        if (buffValue > 0)
        {
            amountDisplay.color = buffedStatColor;
        }
        else
        {
            amountDisplay.color = Color.white;
        }
    }
}
