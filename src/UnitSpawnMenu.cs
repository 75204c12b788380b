/*
 * Runs a two-step unit purchase dialog. Show opens the type choice, and each type button calls
 * proceedToUnitBuffing, which hands the tile and type to UnitBuffMenu. Hide closes both steps.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UnitSpawnMenu : MonoBehaviour
{
   [HideInInspector] public Player currentPlayer;
   [HideInInspector] public Tile currentTile;

    public GameObject UnitSelectionMenu;
    public UnitBuffMenu UnitBuffMenu;
    public GameObject ExitButton;

    public bool IsShown
    {
        // Visibility is read from the exit button, which Show activates and Hide deactivates.
        get { return ExitButton.activeSelf; }
        private set { }
    }
    public void Show()
    {
        FindObjectOfType<Menu>().SetActiveWindow(UnitSelectionMenu);
        UnitSelectionMenu.SetActive(true);
        ExitButton.SetActive(true);
    }

    public void Hide()
    {
        UnitSelectionMenu.SetActive(false);
        UnitBuffMenu.gameObject.SetActive(false);
        ExitButton.SetActive(false);
    }

    public void proceedToUnitBuffing(UnitType chosenUnit)
    {
        UnitSelectionMenu.SetActive(false);
        FindObjectOfType<Menu>().SetActiveWindow(UnitBuffMenu.gameObject);
        // The menu is activated before the type is set, because the setter's cost update finds
        // only active BuffFields. The tile is passed before the setter runs, and Show then resets
        // the fields and refreshes the cost and gold labels.
        UnitBuffMenu.gameObject.SetActive(true);
        this.UnitBuffMenu.currentTile = this.currentTile;
        this.UnitBuffMenu.SelectedUnittype = chosenUnit;
        this.UnitBuffMenu.Show();
    }

    public void BackToUnitSelection()
    {
        UnitBuffMenu.gameObject.SetActive(false);
        Show();
    }

    public void PressedSwordButton()
    {
        proceedToUnitBuffing(UnitType.Swordsman);
    }

    public void PressedBowButton()
    {
        proceedToUnitBuffing(UnitType.Archer);
    }

    public void PressedHorseButton()
    {
        proceedToUnitBuffing(UnitType.Rider);
    }

    
}
