/*
 * Drives all visual feedback on the board grid exposed by the Board component on the same object:
 * tile colours and sprites, movement, rotation, hover, click and attack markers, path pieces,
 * opportunity warnings and one-shot effects. Per-tile markers are created from a prefab the first
 * time a tile needs one, stored in a field on that Tile, and afterwards only toggled with
 * SetActive, so a tile never holds two of the same marker. Opportunity warnings work differently:
 * they are instantiated into the warnings list and destroyed when highlights are cleared. Several
 * set methods call a clear method first, and RefreshHighlighting repaints every tile's colour from
 * its ownership and victory status.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoardHighlight : MonoBehaviour
{
    /// <summary>
    /// Tile sprite tints. RefreshHighlighting chooses among normal, player 1, player 2 and
    /// conquerable by ownership and victory status. ShowLordSpawn applies the lord colour and
    /// DisplayPath the path colour, and both stay until the next RefreshHighlighting.
    /// </summary>
    [SerializeField] private Color ColorNormal;
    [SerializeField] private Color ColorLord;
    [SerializeField] private Color ColorPlayer1;
    [SerializeField] private Color ColorPlayer2;
    [SerializeField] private Color ColorPathHighlighting;
    [SerializeField] private Color ColorConquerable;

    /// <summary>
    /// These prefabs are instantiated under a tile on every call and never stored, so repeated
    /// calls stack further instances on the tile.
    /// </summary>
    [Space]
    [SerializeField] private GameObject VictoryTileEffect;
    [SerializeField] private GameObject VictoryPointGainEffect;
    [SerializeField] private GameObject CurrencyGainEffect;

    /// <summary>
    /// Prefabs for per-tile markers. The instance made from each is kept in the Tile field of the
    /// same name and reused through SetActive.
    /// </summary>
    [SerializeField] private GameObject HoverEffect;
    [SerializeField] private GameObject ClickEffect;
    [SerializeField] private GameObject ClickedUnitEffect;
    [SerializeField] private GameObject MovementRangeEffect;
    [SerializeField] private GameObject UnitRotationEffect;
    [SerializeField] private GameObject PossibleAttackEffect;

    /// <summary>
    /// Path piece prefabs. DisplayPath draws pieces only when all four are assigned, and it stores
    /// the corner instance in Tile.Pathcurved.
    /// </summary>
    [Space]
    [SerializeField] private GameObject PathStart;
    [SerializeField] private GameObject PathEnd;
    [SerializeField] private GameObject PathStraight;
    [SerializeField] private GameObject PathCorner;

    [Space]
    public GameObject ConquerEffect;

    /// <summary>
    /// Warning prefabs that DisplayPath places on a path tile and on the enemy tile that threatens
    /// it. Either one may be left unassigned, in which case it is skipped.
    /// </summary>
    public GameObject OpportunityWarningEffect;
    public GameObject OpportunityWarningExclamationMark;

    /// <summary>
    /// Holds the opportunity warning instances that DisplayPath creates. Unlike the per-tile
    /// markers, they are destroyed rather than hidden when highlighting is cleared.
    /// </summary>
    private List<GameObject> warnings = new List<GameObject>();

    /// <summary>
    /// Sprite swapped onto tiles owned by either player in RefreshHighlighting. Unowned tiles keep
    /// whatever sprite they already have.
    /// </summary>
    [Space]
    [SerializeField] private Sprite TileSquareConquered;

    /// <summary>
    /// Reads Board.tileGrid through GetComponent on every access, so a Board must sit on this same
    /// GameObject. The loops below re-read it for each bound check and each cell.
    /// </summary>
    private Tile[,] tileList { get { return GetComponent<Board>().tileGrid; } }

    /// <summary>
    /// Clears movement, attack and rotation markers, then gives every tile whose spawnProp equals
    /// the given player the lord colour and a movement marker. The colours of other tiles are not
    /// reset here.
    /// </summary>
    public void ShowLordSpawn(PlayerState CurrentPlayer)
    {
        DeleteAllHighlightEffects();
        Tile tile;
        for (int i = 0; i < tileList.GetLength(0); i++)
        {
            for (int j = 0; j < tileList.GetLength(1); j++)
            {
                tile = tileList[i, j];
                if (tile.spawnProp == CurrentPlayer)
                {
                    tile.GetComponentInChildren<SpriteRenderer>().color = ColorLord;
                    SetHighlightEffect(tile);
                }
            }
        }
    }

    /// <summary>
    /// Shows the renderer of the object tagged for the given player's side and hides the other one.
    /// Both tagged objects must exist, otherwise nothing changes. Any value other than Player1 or
    /// Player2 also changes nothing.
    /// </summary>
    public void HighlightPlayerSide(PlayerState player)
    {
        if (GameObject.FindGameObjectWithTag("BoardHighlightPlayer1") != null &&
            GameObject.FindGameObjectWithTag("BoardHighlightPlayer2") != null)
        {
            if (player == PlayerState.Player1)
            {
                GameObject.FindGameObjectWithTag("BoardHighlightPlayer1").GetComponent<Renderer>().enabled = true;
                GameObject.FindGameObjectWithTag("BoardHighlightPlayer2").GetComponent<Renderer>().enabled = false;
            }
            else if (player == PlayerState.Player2)
            {
                GameObject.FindGameObjectWithTag("BoardHighlightPlayer1").GetComponent<Renderer>().enabled = false;
                GameObject.FindGameObjectWithTag("BoardHighlightPlayer2").GetComponent<Renderer>().enabled = true;
            }
        }
    }

    /// <summary>
    /// Adds a new victory tile effect under the tile on every call; nothing here keeps or removes
    /// it.
    /// </summary>
    public void SetVictoryTileEffect(Tile tile)
    {
        Instantiate(VictoryTileEffect, tile.transform);
    }

    /// <summary>
    /// Clears earlier markers, then marks only the listed tiles that hold no unit, so occupied
    /// tiles stay unmarked.
    /// </summary>
    public void HighlightCapturedTiles(List<Tile> Tiles)
    {
        DeleteAllHighlightEffects();
        foreach (Tile tile in Tiles)
        {
            if (tile.unit == null)
            {
                SetHighlightEffect(tile);
            }
        }
    }

    /// <summary>
    /// Clears earlier markers, then gives every listed tile the movement marker, or the rotation
    /// marker when rotationMode is true. An empty list simply leaves the board cleared.
    /// </summary>
    public void HighlightTiles(List<Tile> Tiles, bool rotationMode)
    {
        DeleteAllHighlightEffects();
        foreach (Tile tile in Tiles)
        {
            if (!rotationMode)
            {
                SetHighlightEffect(tile);
            }
            else
            {
                SetRotationEffect(tile);
            }
        }
    }

    /// <summary>
    /// Adds movement markers to the listed tiles without clearing first, so markers already shown
    /// on other tiles stay visible.
    /// </summary>
    public void RefreshPath(List<Tile> Tiles)
    {
        foreach (Tile tile in Tiles)
        {
            SetHighlightEffect(tile);
        }
    }

    /// <summary>
    /// Rebuilds the board's resting look. It hides path pieces, destroys the opportunity warnings,
    /// repaints every tile, and re-marks the attack targets of the current player's selected unit.
    /// This method itself does not hide movement, rotation or hover markers.
    /// </summary>
    public void RefreshHighlighting()
    {
        DeletePath();

        // The objects are destroyed, but the list keeps its references until
        // DeleteAllHighlightEffects replaces it.
        foreach (GameObject item in warnings)
        {
            Destroy(item);
        }

        Tile tile;
        for (int i = 0; i < tileList.GetLength(0); i++)
        {
            for (int j = 0; j < tileList.GetLength(1); j++)
            {
                tile = tileList[i, j];
                // Ownership wins over victory status: a victory tile owned by Player2 gets the
                // conquered sprite and ColorPlayer2, and only an unowned victory tile gets
                // ColorConquerable. Every branch writes a colour, which also erases path and lord
                // tints.
                if (tile.team == PlayerState.Player1)
                {
                    tile.GetComponentInChildren<SpriteRenderer>().sprite = TileSquareConquered;
                    tile.GetComponentInChildren<SpriteRenderer>().color = ColorPlayer1;
                }
                else if (tile.team == PlayerState.Player2)
                {
                    tile.GetComponentInChildren<SpriteRenderer>().sprite = TileSquareConquered;
                    tile.GetComponentInChildren<SpriteRenderer>().color = ColorPlayer2;
                }
                else if (tile.IsVictoryTile)
                {
                    tile.GetComponentInChildren<SpriteRenderer>().color = ColorConquerable;
                }
                else
                {
                    tile.GetComponentInChildren<SpriteRenderer>().color = ColorNormal;
                }
            }
        }
        // Looks up GamePhases among this object's parents. With no current player, the repaint
        // ends here.
        Player player = GetComponentInParent<GamePhases>().GetCurrentPlayer();
        if (player != null)
        {
            // A selected unit that has already attacked gets no target markers.
            if (player.currentClickedUnit != null && player.currentClickedUnit.hasAttacked == false)
            {
                // highlight possible enemies to attack
                player.HighlightAttackableEnemysFor(player.currentClickedUnit);
            }
        }
    }
    /// <summary>
    /// Spawns the conquer effect at the tile's position as its child. An unassigned prefab makes
    /// this do nothing.
    /// </summary>
    public void AddConquerEffect(Tile tile)
    {
        if (ConquerEffect != null)
        {
            Instantiate(ConquerEffect, tile.transform.position, Quaternion.identity, tile.transform);
        }
    }

    /// <summary>
    /// Creates the tile's movement marker on first use and otherwise reactivates the stored one, so
    /// repeated calls never stack duplicates.
    /// </summary>
    public void SetHighlightEffect(Tile tile)
    {
        if (tile.MovementRangeEffect == null)
            tile.MovementRangeEffect = Instantiate(MovementRangeEffect, tile.GetComponent<Transform>());
        else if(!tile.MovementRangeEffect.activeSelf)
            tile.MovementRangeEffect.SetActive(true);
    }

    /// <summary>
    /// Uses the same create-once-then-toggle pattern as SetHighlightEffect, for the rotation
    /// marker.
    /// </summary>
    public void SetRotationEffect(Tile tile)
    {
        if (tile.UnitRotationEffect == null)
            tile.UnitRotationEffect = Instantiate(UnitRotationEffect, tile.GetComponent<Transform>());
        else if (!tile.UnitRotationEffect.activeSelf)
            tile.UnitRotationEffect.SetActive(true);
    }

    public void SetHoverEffect(Tile tile)
    {
        // Only this tile's hover marker is hidden and shown again. Hover markers on other tiles
        // stay as they are until DeleteHoverEffect is called for them.
        DeleteHoverEffect(tile);
        if (tile.HoverEffect == null)
            tile.HoverEffect = Instantiate(HoverEffect, tile.GetComponent<Transform>());
        else
            tile.HoverEffect.SetActive(true);
    }

    /// <summary>
    /// Hides every tile's click marker first, so at most one click marker is visible after this
    /// call.
    /// </summary>
    public void SetClickEffect(Tile tile)
    {
        DeleteAllClickEffects();
        if (tile.ClickEffect == null)
            tile.ClickEffect = Instantiate(ClickEffect, tile.GetComponent<Transform>());
        else
            tile.ClickEffect.SetActive(true);
    }

    /// <summary>
    /// Ignores a null tile. It instantiates the ClickedUnitEffect prefab, and DeleteAllClickEffects
    /// does not touch ClickedUnitEffect, so the two markers are cleared separately.
    /// </summary>
    public void SetClickedUnitEffect(Tile tile)
    {
        if (tile == null)
            return;
        DeleteAllClickEffects();
        if (tile.ClickedUnitEffect == null)
            tile.ClickedUnitEffect = Instantiate(ClickedUnitEffect, tile.GetComponent<Transform>());
        else
            tile.ClickedUnitEffect.SetActive(true);
    }

    /// <summary>
    /// Hides movement, attack and rotation markers on every tile, then destroys the opportunity
    /// warnings and starts a fresh list. Hover, click and selected-unit markers, path pieces and
    /// tile colours are left untouched.
    /// </summary>
    public void DeleteAllHighlightEffects()
    {
        Tile tile;
        for (int i = 0; i < tileList.GetLength(0); i++)
        {
            for (int j = 0; j < tileList.GetLength(1); j++)
            {
                tile = tileList[i, j];
                if (tile.MovementRangeEffect != null)
                    tile.MovementRangeEffect.SetActive(false);
                if (tile.PossibleAttackEffect != null)
                    tile.PossibleAttackEffect.SetActive(false);
                if (tile.UnitRotationEffect != null)
                    tile.UnitRotationEffect.SetActive(false);
            }
        }
        foreach (GameObject warning in warnings)
        {
            Destroy(warning);
        }
        warnings = new List<GameObject>();
    }

    public void DeleteHoverEffect(Tile tile)
    {
        if (tile.HoverEffect != null)
            tile.HoverEffect.SetActive(false);
    }

    /// <summary>
    /// Hides the click marker on every tile that has one; tiles that were never clicked have none
    /// and are skipped.
    /// </summary>
    public void DeleteAllClickEffects()
    {
        Tile tile;
        for (int i = 0; i < tileList.GetLength(0); i++)
        {
            for (int j = 0; j < tileList.GetLength(1); j++)
            {
                tile = tileList[i, j];
                if (tile.ClickEffect != null)
                    tile.ClickEffect.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hides the selected-unit marker on every tile that has one.
    /// </summary>
    public void DeleteAllClickedUnitEffects()
    {
        Tile tile;
        for (int i = 0; i < tileList.GetLength(0); i++)
        {
            for (int j = 0; j < tileList.GetLength(1); j++)
            {
                tile = tileList[i, j];
                if (tile.ClickedUnitEffect != null)
                    tile.ClickedUnitEffect.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Flattens the segments, in their order, into one tile list and draws it. Tiles are not
    /// de-duplicated, so a tile that ends one segment and starts the next appears twice in a row.
    /// </summary>
    public void DisplayPath(List<List<Tile>> Path)
    {
        List<Tile> TilePath = new List<Tile>();
        foreach(List<Tile> set in Path)
        {
            foreach(Tile tile in set)
            {
                TilePath.Add(tile);
            }
        }
        DisplayPath(TilePath);
    }

    /// <summary>
    /// Hides the previous path pieces, then walks the path in order. For each tile it picks a
    /// start, end, straight or corner piece and its rotation from the neighbouring tiles, adds
    /// opportunity warnings and tints the tile. Earlier warnings are not removed here, and the tint
    /// stays until RefreshHighlighting. A null path only hides the old pieces.
    /// </summary>
    public void DisplayPath(List<Tile> Path)
    {
        DeletePath();
        int pathIndex = 0;
        if (Path != null)
        {
            foreach (Tile pathTile in Path)
            {
                // Pieces need all four prefabs and at least two tiles. With a single tile or a
                // missing prefab, the tile still gets warnings and the path tint but no piece.
                if (PathStart != null &&
                    PathEnd != null &&
                    PathStraight != null &&
                    PathCorner != null &&
                    Path.Count >= 2)
                {
                    Vector3 r;
                    r = new Vector3();
                    // r is the world rotation of the piece and s marks a straight middle piece.
                    // They default to zero rotation and a corner.
                    bool s = false;
                    // The start piece faces the second tile. The checks are independent and later
                    // ones overwrite earlier ones, so for a diagonal step the coordinates[1] test
                    // decides. Example: start (2,3) with next (3,3) gives 0 degrees; next (2,4)
                    // gives -90.
                    if (pathIndex == 0)
                    {
                        if (Path[1].coordinates[0] > Path[0].coordinates[0])
                        {
                            r = new Vector3(0, 0, 0);
                        }
                        if (Path[1].coordinates[0] < Path[0].coordinates[0])
                        {
                            r = new Vector3(0, 180, 0);
                        }
                        if (Path[1].coordinates[1] > Path[0].coordinates[1])
                        {
                            r = new Vector3(0, -90, 0);
                        }
                        if (Path[1].coordinates[1] < Path[0].coordinates[1])
                        {
                            r = new Vector3(0, 90, 0);
                        }
                    }
                    else if (pathIndex == Path.Count - 1)
                    {
                        // The end piece uses the same angle table as the start but compares the
                        // previous tile against the last one. For example, previous (3,3) and end
                        // (2,3) give 0 degrees.
                        int i = Path.Count - 1;
                        int j = i - 1;
                        if (Path[j].coordinates[0] > Path[i].coordinates[0])
                        {
                            r = new Vector3(0, 0, 0);
                        }
                        if (Path[j].coordinates[0] < Path[i].coordinates[0])
                        {
                            r = new Vector3(0, 180, 0);
                        }
                        if (Path[j].coordinates[1] > Path[i].coordinates[1])
                        {
                            r = new Vector3(0, -90, 0);
                        }
                        if (Path[j].coordinates[1] < Path[i].coordinates[1])
                        {
                            r = new Vector3(0, 90, 0);
                        }
                    }
                    else
                    {
                        // A middle tile is straight when it lies between its neighbours on one
                        // axis, and a corner otherwise. Example: previous (1,0), current (2,0) and
                        // next (3,0) give a straight piece at 0 degrees; next (2,1) gives a corner
                        // at 0, and next (2,-1) a corner at -90. If the current tile equals the
                        // previous one, no test fires and the default corner at 0 is used.
                        if (Path[pathIndex].coordinates[0] > Path[pathIndex - 1].coordinates[0])
                        {
                            if (Path[pathIndex].coordinates[0] < Path[pathIndex + 1].coordinates[0])
                            {
                                s = true;
                                r = new Vector3(0, 0, 0);
                            }
                            else if (Path[pathIndex].coordinates[1] < Path[pathIndex + 1].coordinates[1])
                            {
                                s = false;
                                r = new Vector3(0, 0, 0);
                            }
                            else
                            {
                                s = false;
                                r = new Vector3(0, -90, 0);
                            }
                        }
                        if (Path[pathIndex].coordinates[0] < Path[pathIndex - 1].coordinates[0])
                        {
                            if (Path[pathIndex].coordinates[0] > Path[pathIndex + 1].coordinates[0])
                            {
                                s = true;
                                r = new Vector3(0, 0, 0);
                            }
                            else if (Path[pathIndex].coordinates[1] < Path[pathIndex + 1].coordinates[1])
                            {
                                s = false;
                                r = new Vector3(0, 90, 0);
                            }
                            else
                            {
                                s = false;
                                r = new Vector3(0, 180, 0);
                            }
                        }
                        // The coordinates[1] tests run last, so when the previous tile differs on
                        // both axes they override the result of the coordinates[0] tests.
                        if (Path[pathIndex].coordinates[1] > Path[pathIndex - 1].coordinates[1])
                        {
                            if (Path[pathIndex].coordinates[1] < Path[pathIndex + 1].coordinates[1])
                            {
                                s = true;
                                r = new Vector3(0, -90, 0);
                            }
                            else if (Path[pathIndex].coordinates[0] < Path[pathIndex + 1].coordinates[0])
                            {
                                s = false;
                                r = new Vector3(0, 180, 0);
                            }
                            else
                            {
                                s = false;
                                r = new Vector3(0, -90, 0);
                            }
                        }
                        if (Path[pathIndex].coordinates[1] < Path[pathIndex - 1].coordinates[1])
                        {
                            if (Path[pathIndex].coordinates[1] > Path[pathIndex + 1].coordinates[1])
                            {
                                s = true;
                                r = new Vector3(0, -90, 0);
                            }
                            else if (Path[pathIndex].coordinates[0] < Path[pathIndex + 1].coordinates[0])
                            {
                                s = false;
                                r = new Vector3(0, 90, 0);
                            }
                            else
                            {
                                s = false;
                                r = new Vector3(0, 0, 0);
                            }
                        }
                    }
                    // Which piece a tile gets depends only on its position in the list, which
                    // pathIndex tracks.
                    if (pathIndex == 0)
                    {
                        if (pathTile.PathStart == null)
                        {
                            // Each piece is created once per tile and reused. Setting the parent
                            // keeps the world position, so the local offset is applied afterwards
                            // to lift the piece 0.6 above the tile. The rotation is then set in
                            // world space on every call.
                            pathTile.PathStart = Instantiate(PathStart);
                            pathTile.PathStart.transform.parent = pathTile.transform;
                            pathTile.PathStart.transform.localPosition = new Vector3(0, 0.6f, 0);
                        }
                        pathTile.PathStart.transform.rotation = Quaternion.Euler(r);
                        pathTile.PathStart.SetActive(true);
                    }
                    else if (pathIndex == Path.Count - 1)
                    {
                        if (pathTile.PathEnd == null)
                        {
                            pathTile.PathEnd = Instantiate(PathEnd);
                            pathTile.PathEnd.transform.parent = pathTile.transform;
                            pathTile.PathEnd.transform.localPosition = new Vector3(0, 0.6f, 0);
                        }
                        pathTile.PathEnd.transform.rotation = Quaternion.Euler(r);
                        pathTile.PathEnd.SetActive(true);
                    }
                    else
                    {
                        if (s)
                        {
                            if (pathTile.PathStraight == null)
                            {
                                pathTile.PathStraight = Instantiate(PathStraight);
                                pathTile.PathStraight.transform.parent = pathTile.transform;
                                pathTile.PathStraight.transform.localPosition = new Vector3(0, 0.6f, 0);
                            }
                            pathTile.PathStraight.transform.rotation = Quaternion.Euler(r);
                            pathTile.PathStraight.SetActive(true);
                        }
                        else
                        {
                            if (pathTile.Pathcurved == null)
                            {
                                pathTile.Pathcurved = Instantiate(PathCorner);
                                pathTile.Pathcurved.transform.parent = pathTile.transform;
                                pathTile.Pathcurved.transform.localPosition = new Vector3(0, 0.6f, 0);
                            }
                            pathTile.Pathcurved.transform.rotation = Quaternion.Euler(r);
                            pathTile.Pathcurved.SetActive(true);
                        }
                    }
                }

                // iterate the movementPath and give warnings for opportunity attacks
                Tile enemyUnitTile = GetComponent<Board>().GetOpportunityOnTile(pathTile, FindObjectOfType<GamePhases>().GetCurrentPlayer().team);
                // The lookup uses the team of the current player from a GamePhases found in the
                // scene. A hit adds a warning on the path tile and an exclamation mark on the
                // enemy's tile, and both are tracked in warnings so that clearing can destroy
                // them.
                if (enemyUnitTile != null)
                {
                    if (OpportunityWarningEffect != null)
                    {
                        GameObject warning = Instantiate(OpportunityWarningEffect, pathTile.transform);
                        warnings.Add(warning);
                    }
                    if (OpportunityWarningExclamationMark != null)
                    {
                        GameObject warning = Instantiate(OpportunityWarningExclamationMark, enemyUnitTile.transform);
                        warnings.Add(warning);
                    }
                }

                //color the path
                pathTile.GetComponentInChildren<SpriteRenderer>().color = ColorPathHighlighting;
                // pathIndex must advance at the end of every iteration so it stays equal to
                // pathTile's position in Path.
                pathIndex++;
            }
        }
    }

    /// <summary>
    /// Hides all four kinds of path piece on every tile. Tile tints and opportunity warnings are
    /// left in place.
    /// </summary>
    public void DeletePath()
    {
        Tile pathTile;
        Tile[,] TileGrid = GetComponent<Board>().tileGrid;
        for (int i = 0; i < TileGrid.GetLength(0); i++)
        {
            for (int j = 0; j < TileGrid.GetLength(1); j++)
            {
                pathTile = TileGrid[i, j];
                if (pathTile.Pathcurved != null)
                    pathTile.Pathcurved.SetActive(false);
                if (pathTile.PathStraight != null)
                    pathTile.PathStraight.SetActive(false);
                if (pathTile.PathStart != null)
                    pathTile.PathStart.SetActive(false);
                if (pathTile.PathEnd != null)
                    pathTile.PathEnd.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Each call instantiates another victory point effect under the tile.
    /// </summary>
    public void SetVictoryGainEffect(Tile tile)
    {
        Instantiate(VictoryPointGainEffect, tile.GetComponent<Transform>());
    }
    /// <summary>
    /// Spawns one currency effect on every tile owned by the given player; a team with no tiles
    /// gets none.
    /// </summary>
    public void SetCurrencyGainEffect(PlayerState player)
    {
        Tile tile;
        for (int i = 0; i < tileList.GetLength(0); i++)
        {
            for (int j = 0; j < tileList.GetLength(1); j++)
            {
                tile = tileList[i, j];
                if (tile.team == player)
                {
                    Instantiate(CurrencyGainEffect, tile.GetComponent<Transform>());
                }
            }
        }
    }
    /// <summary>
    /// Shows the attack marker on each listed tile, creating it once and reusing it afterwards.
    /// Markers on other tiles are not cleared here; DeleteAllHighlightEffects hides them.
    /// </summary>
    public void HighlightAttackableUnits(List<Tile> enemys) {
        foreach (var item in enemys)
        {
            // GetComponentInParent checks the item's own GameObject first, so this resolves to the
            // Tile on that same object.
            Tile tile = item.GetComponentInParent<Tile>();
            if (tile.PossibleAttackEffect == null)
                tile.PossibleAttackEffect = Instantiate(PossibleAttackEffect, tile.GetComponent<Transform>());
            else
                tile.PossibleAttackEffect.SetActive(true); // reactivates the attack marker that was disabled before (instead of duplicating a new one, see Tile.Cs)
        }
    }
}
