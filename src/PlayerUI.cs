/*
 * Writes one team's currency, tile count and victory points into its labels; Team exposes the
 * serialized team.
 */
using TMPro;
using UnityEngine;

public class PlayerUI : MonoBehaviour
{
    public int victoryPointsToWin;
    [SerializeField] private TextMeshProUGUI CurrencyLabel;
    [SerializeField] private TextMeshProUGUI TilesLabel;
    [SerializeField] private TextMeshProUGUI VictoryPoints;
    [SerializeField] private PlayerState team;
    [HideInInspector]
    public PlayerState Team => team;

    public void UpdateCurrencyLabel(int amount, int gain)
    {
        // Amount 12 with gain 3 shows "12 (+3)".
        CurrencyLabel.text = amount.ToString() + " (+" + gain.ToString() + ")";
    }
    public void UpdateCurrencyLabel(int amount)
    {
        CurrencyLabel.text = amount.ToString();
    }

    public void UpdateTilesLabel(int amount)
    {
        TilesLabel.text = amount.ToString();
    }    
    
    public void UpdateVictoryPointsLabel(int amount)
    {
        // 4 points with victoryPointsToWin 10 shows "4 / 10".
        VictoryPoints.text = amount.ToString() + " / " + victoryPointsToWin.ToString();
    }
}
