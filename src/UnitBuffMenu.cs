/*
 * Lets the current player add stat points to a chosen unit type and buy it. Setting
 * SelectedUnittype shows the matching portrait and binds each buffable stat of that type's prefab
 * to a BuffField. UpdateCost totals the price and marks it red when unaffordable. BuyUnit collects
 * the buff values, checks UnitClass.GetCost against the player's currency and spawns the unit on
 * currentTile, which must be set first.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UnitBuffMenu : MonoBehaviour
{
    UnitType selectedUnittype;

    public TextMeshProUGUI BuyCostLabel;
    public Color buyCostColor;
    public TextMeshProUGUI PlayerGoldLabel;
    public Button BuyButton;
    public BuffField[] BuffableFields;
    public Sprite[] StatsSprites;

    UnitType chosenUnit;

    [HideInInspector]
    public Tile currentTile;
    [SerializeField]
    AudioSource UnitVocalPlayer;
    [SerializeField]
    AudioSource GoldSpendPlayer;
    [SerializeField]
    GameSoundHolder SoundBox;

    [SerializeField]
    public UnitType SelectedUnittype {
        get { return selectedUnittype; }
        // Assigning runs the whole menu setup, not just a store.
        set { selectedUnittype = value; SetUpBuffMenu(value); }
    }
    public int BaseCost = 3;
    public int CostPerBuffPoint = 2;

    public int UnitBaseCost
    {
        get { return UnitClass.basicCosts; }
        set {  UnitClass.basicCosts = value; }
    }
    public int UnitBuddCost
    {
        get { return UnitClass.buffCosts; }
        set { UnitClass.buffCosts = value; }
    }

    public void UpdateCost()
    {
        int TempCost = BaseCost;
        // The total is BaseCost plus CostPerBuffPoint per point. With the defaults 3 and 2 and
        // fields at 1 and 2 points, the field labels read 2 and 4 and the total is 9. Inactive
        // fields are skipped by GetComponentsInChildren.
        foreach (BuffField bf in this.GetComponentsInChildren<BuffField>())
        {
            bf.buffCost.text = (CostPerBuffPoint * bf.buffValue).ToString();
            TempCost += CostPerBuffPoint * bf.buffValue;
        }

        BuyCostLabel.text = TempCost.ToString();

        if(TempCost > GameObject.FindGameObjectWithTag("Game").GetComponent<GamePhases>().GetCurrentPlayer().currency)
        {
            BuyCostLabel.color = Color.red;
        }
        else
        {
            BuyCostLabel.color = buyCostColor;
        }


    }
    void SetUpBuffMenu(UnitType selectedUnitType)
    {
        chosenUnit = selectedUnittype;

        foreach(Transform child in this.transform)
        {
            if (null != child.GetComponent<Image>()) {
                // Portraits are matched by GameObject name. A child whose name matches none of the
                // three keeps its current active state.
                if("HorseDude" == child.gameObject.name)
                {
                    child.gameObject.SetActive(selectedUnitType == UnitType.Rider);
                }
                else if("BowDude" == child.gameObject.name)
                {
                    child.gameObject.SetActive(selectedUnitType == UnitType.Archer);
                }
                else if("SwordDude" == child.gameObject.name)
                {
                    child.gameObject.SetActive(selectedUnitType == UnitType.Swordsman);
                }
                
        }
        }
        BuyButton.gameObject.SetActive(true);
        UnitClass unitInstance = GetComponentInParent<Game>().GetUnitPrefabOfType(selectedUnitType).GetComponent<UnitClass>();
        

        int counter = 0;
        int skippedFields = 0;
        
        //Iterate over available stats of the created unit.
        foreach (Stat stats in unitInstance.GetAllStats())
        {

           if(!stats.Buffable)
           {
                // This is set to 1 rather than incremented, so fields shift by at most one. For
                // stats A, B (not buffable) and C, A goes to field 0 with sprite 0, and C goes to
                // field 1 with sprite 2, because sprites follow the stat position.
                skippedFields = 1;
                //When one stat is not buffable, the buff fields are shifted by one index.
                
           }
            else
            { 
                    BuffableFields[counter - skippedFields].SetMeUp(stats, StatsSprites[counter]);
            }
         

        counter++;
        }
        UpdateCost();
    }
    
    public void BuyUnit()
    {
        // The array is one slot longer than the fields, and the last slot stays 0.
        int[] buffArray = new int[BuffableFields.Length +1];
        for(int i = 0; i < BuffableFields.Length; i++ )
        {
            buffArray[i] = BuffableFields[i].buffValue;
        }

        // If the player can't afford the unit, nothing happens and the menu stays open.
        if (UnitClass.GetCost(buffArray) <= GetComponentInParent<GamePhases>().GetCurrentPlayer().currency)
        {
            //We can afford this unit, so play the audio.
           if(GoldSpendPlayer && SoundBox)
            {
                GoldSpendPlayer.clip = SoundBox.GetRandomOf(SoundBox.GoldSpend);
                GoldSpendPlayer.Play();
            }
            this.GetComponentInParent<UnitSpawnMenu>().Hide();
            UnitClass.SpawnAt(currentTile, chosenUnit, buffArray, GetComponentInParent<GamePhases>().GetCurrentPlayer());
            GameObject.FindGameObjectWithTag("Game").GetComponent<GamePhases>().GetCurrentPlayer().UpdateUnitColour();
            
        }
        

    }

    public void Show()
    {
        foreach (BuffField bf in this.GetComponentsInChildren<BuffField>())
        {
            bf.Reset();
        }
        UpdateCost();
        PlayerGoldLabel.text = GameObject.FindGameObjectWithTag("Game").GetComponent<GamePhases>().GetCurrentPlayer().currency.ToString();
    }
}
