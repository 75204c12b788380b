/*
 * Fills two info panels about tiles: panel 1 shows the tile last right-clicked, panel 2 the tile
 * passed to UpdateHoveredUnit. Both go through UpdateTextFor, which writes the description from
 * GetInfoStringTile, sets the tile, flag, victory and unit icons, and remembers the tile for
 * UpdateAllPanels. Start also copies the ability descriptions set in the Inspector into static
 * fields so other code can read them.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoPanels : MonoBehaviour
{
    [TextArea]
    [SerializeField, Header("Ability Descriptions")]
    string RiderAbility;
    /// <summary>
    /// Static copies filled in Start; they are shared by all instances and keep their values across
    /// scene loads.
    /// </summary>
    public static string RiderAbilityStc;
    [TextArea]
    [SerializeField]
    string ArcherAbility;
    public static string ArcherAbilityStc;
    [TextArea]
    [SerializeField]
    string SoldirAbility;
    public static string SoldirAbilityStc;
    [TextArea]
    [SerializeField]
    string ChieftainAbility;
    public static string ChieftainAbilityStc;
    [TextArea]
    [SerializeField, Header("Tile Descriptions")]
    string MineTile;
    [TextArea]
    [SerializeField]
    string BlockedTile;
    [TextArea]
    [SerializeField]
    string HighTile;
    [TextArea]
    [SerializeField]
    string VictoryTile;
    [TextArea]
    [SerializeField]
    string ConqueredTile;

    [Header("To set unitPanels")]
    public GameObject Panel1Unit;
    public Image Panel1Image;
    public GameObject Panel2Unit;
    public Image Panel2Image;
    public GameObject Panel1Tile;
    public Image Panel1TileImage;
    public Image Panel1FlagImage;
    public Image Panel1VictoryImage;
    public GameObject Panel2Tile;
    public Image Panel2TileImage;
    public Image Panel2FlagImage;
    public Image Panel2VictoryImage;

    [Space]
    public Sprite chieftainSprite;
    public Sprite swordsmanSprite;
    public Sprite archerSprite;
    public Sprite riderSprite;
    [Space]
    public Sprite blockedTileSprite;
    public Sprite goldTileSprite;
    public Sprite highGroundSprite;
    public Sprite victoryTileSprite;
    [Space]
    public Sprite playerOneFlagSprite;
    public Sprite playerTwoFlagSprite;

    Tile TileForPanel1;
    Tile TileForPanel2;

    void Start()
    {
        // A warning is logged if any static copy is already set, as after a scene reload or with a
        // second InfoPanels; the values are overwritten either way.
        if (RiderAbilityStc != null || ArcherAbilityStc != null || SoldirAbilityStc != null || ChieftainAbilityStc != null)
        {
            Debug.LogWarning("@ Error @ Show this code to a progger:  | " + RiderAbilityStc + " | " + ArcherAbilityStc + " | " + SoldirAbilityStc + " | " + ChieftainAbilityStc + " | ");
        }
        RiderAbilityStc = RiderAbility;
        ArcherAbilityStc = ArcherAbility;
        SoldirAbilityStc = SoldirAbility;
        ChieftainAbilityStc = ChieftainAbility;
    }

    void UpdateTextFor(Tile tile, int panel)
    {
        // Panel 2 icons are cleared on every call, so panel 2 only shows icons that this call sets
        // again.
        ResetHoverImages();

        if (panel != 1 && panel != 2)
        {
            print("Panel was nutted. you failed. Game over muchacho");
            return;
        }

        // Null also arrives from UpdateAllPanels when no tile with a unit has been stored for that
        // panel yet.
        if (tile == null)
        {
            print("gave a empty panel");
            return;
        }

        string TileText = GetInfoStringTile(tile);

        // A null description means the tile is not a victory tile, has none of the three described
        // properties and has no owner, so the panel shows a prompt instead.
        if (TileText != null)
        {
            if (panel == 1)
            {
                Panel1Tile.GetComponentInChildren<Text>().text = TileText;
                UpdateTileImage(Panel1TileImage,Panel1FlagImage,Panel1VictoryImage, tile);
            }
            if (panel == 2)
            {
                Panel2Tile.GetComponentInChildren<Text>().text = TileText;
                UpdateTileImage(Panel2TileImage, Panel2FlagImage, Panel2VictoryImage, tile);
            }
        }
        else
        {
            if (panel == 1)
            {
                Panel1Tile.GetComponentInChildren<Text>().text = "Right-click Tile";
                UpdateTileImage(Panel1TileImage, Panel1FlagImage, Panel1VictoryImage, tile);
            }
            if (panel == 2)
            {
                Panel2Tile.GetComponentInChildren<Text>().text = "Hover over Tile";
                // The unit image is hidden here, and the tile icons stay cleared from
                // ResetHoverImages.
                Panel2Image.enabled = false;
            }
        }

        // The tile is remembered for refreshes only when it holds a unit; a tile without one shows
        // prompts but leaves the stored tile unchanged.
        if (tile.unit != null)
        {
            if (panel == 1)
            {
                TileForPanel1 = tile;
                Panel1Unit.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = tile.unit.GetStatsString();
                UpdateUnitImage(Panel1Image, tile.unit.type);
            }
            if (panel == 2)
            {
                TileForPanel2 = tile;
                Panel2Unit.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = tile.unit.GetStatsString();
                UpdateUnitImage(Panel2Image, tile.unit.type);
            }
        }
        else
        {
            if (panel == 1)
            {
                Panel1Image.enabled = false;
                Panel1Unit.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "Right-click Unit";
            }
            if (panel == 2)
            {
                Panel2Image.enabled = false;
                Panel2Unit.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "Hover over Unit";
            }
        }
    }

    //rightmouseclick
    private void Update()
    {
        // Mouse button 1 is the right button; the ray runs from the main camera through the
        // cursor.
        if (Input.GetMouseButtonDown(1))
        {
            RaycastHit[] hit = Physics.RaycastAll(GameObject.FindWithTag("MainCamera").GetComponent<Camera>().ScreenPointToRay(Input.mousePosition));
            // RaycastAll hits are not sorted by distance, so the first Tile in the array is taken,
            // not necessarily the nearest.
            for (int i = 0; i < hit.Length; i++)
            {
                if (hit[i].collider.gameObject.tag == "Tile")
                {
                    Tile tile = hit[i].collider.gameObject.GetComponent<Tile>();
                    if (tile != null)
                    {
                        UpdateTextFor(tile, 1);
                        return;
                    }
                    // Tagged objects without a Tile component are skipped and the search goes on.
                    print(" a Gameoobject with the Tag Tile did not have a tile komponent");
                }
            }
        }
    }

    public void UpdateTileImage(Image tileImage, Image flagImage, Image victoryImage, Tile tile)
    {
        tileImage.enabled = true;
        // None and any unlisted property hide the icon; the victory and flag icons are set on
        // their own below.
        switch (tile.tileProp)
        {
            case TilePropertys.None:
                tileImage.enabled = false;
                break;
            case TilePropertys.Blocked:
                tileImage.sprite = blockedTileSprite;
                break;
            case TilePropertys.HighGround:
                tileImage.sprite = highGroundSprite;
                break;
            case TilePropertys.Mine:
                tileImage.sprite = goldTileSprite;
                break;
            default:
                tileImage.enabled = false;
                break;
        }

        if (tile.IsVictoryTile)
        {
            victoryImage.enabled = true;
        }
        else
        {
            victoryImage.enabled = false;
        }

        if (tile.team != PlayerState.None)
        {
            flagImage.enabled = true;
            // Any team other than None and Player1 gets the player two flag.
            if (tile.team == PlayerState.Player1)
            {
                flagImage.sprite = playerOneFlagSprite;
            }
            else
            {
                flagImage.sprite = playerTwoFlagSprite;
            }

        }
        else
        {
            flagImage.enabled = false;
        }


    }

    /// <summary>
    /// Only panel 2 icons are cleared; panel 1 keeps its icons until it is redrawn.
    /// </summary>
    public void ResetHoverImages()
    {
        Panel2TileImage.enabled = false;
        Panel2FlagImage.enabled = false;
        Panel2VictoryImage.enabled = false;
    }


    public void UpdateUnitImage(Image image, UnitType type)
    {
        image.enabled = true;
        // A type outside these four leaves the image enabled with its previous sprite.
        switch (type)
        {
            case UnitType.Chieftain:
                image.sprite = chieftainSprite;
                break;
            case UnitType.Swordsman:
                image.sprite = swordsmanSprite;
                break;
            case UnitType.Archer:
                image.sprite = archerSprite;
                break;
            case UnitType.Rider:
                image.sprite = riderSprite;
                break;
        }
    }

    public void UpdateHoveredUnit(Tile tile)
    {
        UpdateTextFor(tile, 2);
    }

    /// <summary>
    /// Redraws both panels from the stored tiles; a panel with no stored tile only has the panel 2
    /// icons cleared.
    /// </summary>
    public void UpdateAllPanels()
    {
        UpdateTextFor(TileForPanel1, 1);
        UpdateTextFor(TileForPanel2, 2);
    }

    string GetInfoStringTile(Tile tile)
    {
        // Starts as null, so an empty tile returns null, and appending a string to null gives that
        // string. A victory mine owned by Player1 yields the victory, mine and conquered texts,
        // each ending in a newline, then "Owned by: Player1 " and a newline.
        string info = null;
        if (tile.IsVictoryTile)
        {
            info += VictoryTile + "\n";
        }

        switch (tile.tileProp)
        {
            case TilePropertys.Mine:
                info += MineTile + "\n";
                break;
            case TilePropertys.Blocked:
                info += BlockedTile + "\n";
                break;
            case TilePropertys.HighGround:
                info += HighTile + "\n";
                break;
            default:
                break;
        }
        if (tile.team != PlayerState.None)
        {
            info += ConqueredTile + "\nOwned by: " + tile.team.ToString() + " \n";
        }
        return info;
    }

    /// <summary>
    /// Only the unit boxes are toggled; the tile boxes stay as they are.
    /// </summary>
    public void ToggleLeftInfoBoxes()
    {
        Panel1Unit.SetActive(!Panel1Unit.activeSelf);
    }

    public void ToggleRightInfoBoxes()
    {
        Panel2Unit.SetActive(!Panel2Unit.activeSelf);
    }
}
