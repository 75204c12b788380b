/*
 * Routes a player's tile clicks and hovers to handlers for the current phase, but only while this
 * player's team is the currentPlayer of the GamePhases found in its parents. Click handlers
 * select, move, rotate and attack with units, capture tiles, place the chieftain or open the spawn
 * menu. They share state through currentClickedUnit, isRotationState and QueuedEnemyToAttack.
 * Hover handlers only draw path previews and choose cursors. Units are child components of the
 * player, so unit queries, tinting and income all walk GetComponentsInChildren, and OnEnable must
 * reparent the player and cache the board before anything else runs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

public class Player : NetworkBehaviour
{
    //visuals
    [SyncVar] public PlayerState team;
    private Board board;
    private BoardHighlight boardHighlighting;
    //player logik 
    [Tooltip("the seconds/(per) tile moved of units"),Range(.1f,10)]
    public float UnitMovementSpeed = 1;
    [HideInInspector] public int currencyGain;
    public int currency;
    public int victoryPoints;
    /// <summary>
    /// Null when nothing is selected; it is set only by SelectUnit and cleared by DeselectAllUnits.
    /// </summary>
    public UnitClass currentClickedUnit; 
    /// <summary>
    /// Toggled by clicking the selected unit a second time; while true, clicks on other tiles turn
    /// the unit instead of moving it or attacking with it. DeselectAllUnits resets it to false.
    /// </summary>
    public bool isRotationState;
    public const int AttacksPerTurn = 2;
    /// <summary>
    /// Set when a click on an enemy that is out of range sends the selected unit toward it;
    /// AttackUnit clears it.
    /// </summary>
    public UnitClass QueuedEnemyToAttack;

    [Space, SerializeField] CustomCursor cursors;

    #region PlayerActions
    /// <summary>
    /// Entry point for clicks. Clicks from the player whose turn it isn't are dropped before any
    /// tinting; otherwise the click is dispatched by phase, and Hire1 and Hire2 share MainAction.
    /// </summary>
    public void TileGotClicked(Tile tile)
    {
        if (this.team!=GetComponentInParent<GamePhases>().currentPlayer)
            return;
        
        switch (GetComponentInParent<GamePhases>().currentPhase)
        {
            case PhaseState.Chieftain:
                LordAction(tile);
                break;
            case PhaseState.Conquer:
                CaptureAction(tile);
                break;
            case PhaseState.Hire1:
                MainAction(tile);
                break;
            case PhaseState.Combat:
                CombatAction(tile);
                break;
            case PhaseState.Hire2:
                MainAction(tile);
                break;
            default:
                break;
        }
        // Re-tints the units after the action, since the action may have moved, spawned or
        // attacked with a unit.
        UpdateUnitColour();
    }

    /// <summary>
    /// The info panel is updated on every hover, for either player; the phase-specific cursor and
    /// path handling below runs only for the current player.
    /// </summary>
    public void TileGotHovered(Tile tile)
    {
        GameObject info_panel_object=GameObject.FindGameObjectWithTag("InfoPanels");
        InfoPanels infopanels=null;

        if(info_panel_object!=null)
        {
            infopanels=info_panel_object.GetComponent<InfoPanels>();
        }
        else
        {
            Debug.LogWarning("@ ERROR @ No InfoPanels Found! Did you set the Tag \"InfoPanels\" on the infopanel parent object? \n- greetings Sam");
        }

        if(infopanels!=null)
        {
            infopanels.UpdateHoveredUnit(tile);
        }
        else
        {
            Debug.LogWarning("@ ERROR @ Couldnt find Info Panels script");
        }

        // Everything after this point only changes cursors and path previews, so it is skipped for
        // the inactive player.
        if (this.team != GetComponentInParent<GamePhases>().currentPlayer)
            return;

        switch (GetComponentInParent<GamePhases>().currentPhase)
        {
            case PhaseState.Chieftain:
                LordActionHover(tile);
                break;
            case PhaseState.Conquer:
                CaptureActionHover(tile);
                break;
            case PhaseState.Hire1:
                MainActionHover(tile);
                break;
            case PhaseState.Combat:
                CombatActionHover(tile);
                break;
            case PhaseState.Hire2:
                MainActionHover(tile);
                break;

            default:
                break;
        }
    }

    private void OnEnable()
    {
        // Places the player under the object tagged Game, the parent chain that the
        // GetComponentInParent lookups for GamePhases and Game search.
        transform.SetParent(GameObject.FindGameObjectWithTag("Game").transform);
        board = GameObject.FindGameObjectWithTag("Board").GetComponent<Board>();
        boardHighlighting = board.GetComponent<BoardHighlight>();
        // The board has to be cached before these calls, because the tile, conquer and currency
        // updates all read it.
        updateTilesUI(board.GetTilesOffPlayer(team).Count);
        UpdateConquerUI();
        updateCurrencyUI();
    }

    /// <summary>
    /// Affordable when currency is at least UnitClass.basicCosts; e.g. with costs of 3, currency 3
    /// passes and currency 2 fails.
    /// </summary>
    public bool CanAffordUnit()
    {
        if (UnitClass.basicCosts > currency)
        {
            return false;
        }

        return true;
    }
    #endregion

    #region Actions 
    /// <summary>
    /// Chieftain-phase clicks. Once a chieftain exists, a click on any unit other than the selected
    /// one selects the chieftain, not the clicked unit, so only the chieftain acts. Without a
    /// chieftain, the only click that has an effect is one on a tile whose spawnProp is this team.
    /// </summary>
    private void LordAction(Tile tile)
    {
        UnitClass lord = GetLord();
        if (lord != null)
        {
            #region UnitMoving
            if (tile.unit != null)
            {
                //attack
                if (currentClickedUnit!=null&&currentClickedUnit.owner == team && tile.unit.owner != this.team && !isRotationState)
                {
                    //unit is in Ranger Attack range
                    if (board.GetDistanceBetweenTiles(board.GetTileOfUnit(currentClickedUnit), board.GetTileOfUnit(tile.unit)) <= currentClickedUnit.GetAtkRange())
                    {
                        // Being in range means the tile distance is not above GetAtkRange; e.g.
                        // with range 2 an enemy 2 tiles away is attacked at once, and one 3 tiles
                        // away is not.
                        AttackUnit(currentClickedUnit, tile.unit);
                    }
                    //unit is not in attack range
                    else
                    {

                        // When out of range, the unit walks to the last tile of a path that ends
                        // within range and remembers the enemy; a null path means there is no
                        // approach, and nothing happens.
                        List<Tile> path = board.GetPathTillInRange(currentClickedUnit, tile);
                        if (path != null)
                        {
                            currentClickedUnit.MoveUnitTo(path[path.Count - 1], this);
                            QueuedEnemyToAttack = tile.unit;
                        }
                    }
                }
                //rotation
                if (isRotationState && CanBeUsed(currentClickedUnit))
                {
                    currentClickedUnit.RotateUnitTowards(tile);
                }

                //on myself
                if (currentClickedUnit == tile.unit)
                {
                    // A second click on the selected unit flips rotation mode. Rotation targets
                    // are only shown when the unit still has movement; otherwise the chieftain is
                    // reselected.
                    isRotationState = !isRotationState;
                    if (isRotationState&&currentClickedUnit.GetMovRange()>0)
                    {
                        //rotation is turned on
                        if (CanBeUsed(tile.unit))
                        {
                            // The rotation targets replace the movement highlight, and enemies
                            // that can be hit from those tiles are marked if the chieftain hasn't
                            // attacked yet.
                            boardHighlighting.GetComponent<BoardHighlight>().RefreshHighlighting();
                            List<Tile> tilesForRotation = board.GetTilesForRotation(tile);
                            boardHighlighting.GetComponent<BoardHighlight>().HighlightTiles(tilesForRotation,true);

                            if (GetLord() != null && !GetLord().hasAttacked)
                            {
                                HighlightAttackableEnemysFor(GetLord(), tilesForRotation);
                            }
                        }
                    }
                    else
                    {
                        // When SelectUnit accepts the chieftain, it deselects first, which also
                        // switches off a rotation mode that was just turned on for a unit without
                        // movement.
                        SelectUnit(lord);
                    }
                }

                else
                {
                    //select another unit
                    SelectUnit(lord);
                }

            }
            else
            {
                // On an empty tile the selected unit either turns toward it in rotation mode or
                // moves there if it isn't summon sick; in both cases the selection is dropped
                // afterwards.
                UnitClass unit = currentClickedUnit;
                //check for rotation
                if (isRotationState && CanBeUsed(currentClickedUnit))
                {
                    unit.RotateUnitTowards(tile);
                }

                if (unit && !unit.GetSummonSick() && !isRotationState && CanBeUsed(currentClickedUnit))
                {
                    boardHighlighting.DeleteAllClickedUnitEffects();
                    unit.MoveUnitTo(tile, this);
                    UseUnit(unit);
                }
                DeselectAllUnits();
            }
            #endregion

        }
        else if (tile.spawnProp == team)
        {
            // Places the chieftain, gives this team every tile around the spawn tile, and ends the
            // turn.
            UnitClass.SpawnUnbuffedAt(tile, UnitType.Chieftain, this);
            List<Tile> surroundingTiles = board.GetTilesSurounding(tile.coordinates[0], tile.coordinates[1]);
            foreach (Tile t in surroundingTiles)
            {
                t.team = team;
            }
            // updateCurrencyUI recalculates the gain straight away, so the value written here is
            // replaced by the tile and mine count.
            currencyGain = surroundingTiles.Count;
            updateCurrencyUI();
            // The tiles label shows the number of surrounding tiles handed in here, not a fresh
            // count from the board.
            updateTilesUI(surroundingTiles.Count);
            GetComponentInParent<GamePhases>().EndCurrentTurn();
        }
    }

    /// <summary>
    /// A capture needs a tile not yet owned by this team that GetCapturableTiles lists and that is
    /// empty or holds one of this player's units. A successful capture claims and marks the tile,
    /// sets the hire cursor and ends the phase. Any other click only prints a message and leaves
    /// the phase unchanged.
    /// </summary>
    private void CaptureAction(Tile tile)
    {
        if (tile.team != this.team && board.GetCapturableTiles(this).Contains(tile))
        {
            if (tile.unit == null || tile.unit.owner == team)
            {
                tile.team = team;
                boardHighlighting.AddConquerEffect(tile);
                Cursor.SetCursor(cursors.hireUnit, Vector2.zero, CursorMode.Auto);
                GetComponentInParent<GamePhases>().EndCurrentPhase();
                return;
            }
        }
        print("tile is already captured or isnt in range");
    }

    /// <summary>
    /// Each click toggles the spawn menu. While the menu is shown, any click just hides it.
    /// Otherwise a click on an empty tile owned by this team opens the menu and hands it this
    /// player and that tile.
    /// </summary>
    private void MainAction(Tile tile)
    {
        UnitSpawnMenu unitSpawnSelection = GameObject.FindGameObjectWithTag("UnitSpawnMenu").GetComponent<UnitSpawnMenu>();
        if (unitSpawnSelection.IsShown)
        {
            unitSpawnSelection.Hide();
            return;
        }
        else
        {
            if (tile.team == team && tile.unit == null)
            {
                unitSpawnSelection.Show();
                unitSpawnSelection.currentPlayer = this;
                unitSpawnSelection.currentTile = tile;
            }
        }

        UpdateUnitColour();
    }

    /// <summary>
    /// Combat-phase clicks. A click on this player's own chieftain skips the selection branch and
    /// is handled like a click on an empty tile.
    /// </summary>
    private void CombatAction(Tile tile)
    {
        //select unit
        if (tile.unit != null&&tile.unit!=GetLord())
        {
            if (currentClickedUnit!=null&&currentClickedUnit.owner == team && tile.unit.owner != this.team && !isRotationState)
            {
                //unit is in Ranger Attack range
                if (board.GetDistanceBetweenTiles(board.GetTileOfUnit(currentClickedUnit), tile) <= currentClickedUnit.GetAtkRange())
                {
                    // Uses the same range rule as LordAction, measured to the clicked tile.
                    AttackUnit(currentClickedUnit, tile.unit);
                }
                //unit is not in attack range
                else
                {
                    List<Tile> path = board.GetPathTillInRange(currentClickedUnit, tile);
                    if (path != null)
                    {
                        currentClickedUnit.MoveUnitTo(path[path.Count - 1], this);
                        QueuedEnemyToAttack = tile.unit;
                    }
                }
            }
            //unit should be rotated
            if (isRotationState && CanBeUsed(currentClickedUnit))
            {
                currentClickedUnit.RotateUnitTowards(tile);
                // Unlike LordAction, the selection is dropped after rotating.
                DeselectAllUnits();
            }
            //on myself
            if (currentClickedUnit == tile.unit)
            {
                isRotationState = !isRotationState;
                if (isRotationState && currentClickedUnit.GetMovRange() > 0)
                {
                    //rotation is turned on
                    boardHighlighting.GetComponent<BoardHighlight>().RefreshHighlighting();
                    List<Tile> tilesForRotation = board.GetTilesForRotation(tile);
                    boardHighlighting.GetComponent<BoardHighlight>().HighlightTiles(tilesForRotation, true);
                }
                else
                {
                    // Leaving rotation mode reselects the unit and shows its reachable tiles
                    // again.
                    SelectUnit(tile.unit);
                    boardHighlighting.HighlightTiles(board.GetReachableTiles(currentClickedUnit), false);
                }
            }
            else
            {
                //select another unit
                SelectUnit(tile.unit);
            }
        }
        else
        {
            // There is no CanBeUsed check here; the unit moves unless it is summon sick or
            // rotation mode is on, and the selection then ends.
            UnitClass unit = currentClickedUnit;

            //check for rotation
            if (isRotationState)
            {
                unit.RotateUnitTowards(tile);
            }

            if (unit && !unit.GetSummonSick() && !isRotationState)
            {
                boardHighlighting.DeleteAllClickedUnitEffects();
                unit.MoveUnitTo(tile, this);
            }

            DeselectAllUnits();
        }
    }

    #endregion

    #region ActionHover
    /// <summary>
    /// Cursor priority: the rotate cursor on rotation tiles, then the path preview, then the move
    /// or attack cursor, each returning early. Only when none of them applied does it fall through
    /// to the chieftain placement cursor, CombatActionHover for enemies, or the standard cursor.
    /// </summary>
    private void LordActionHover(Tile tile)
    {
        if (isRotationState && currentClickedUnit)
        {
            foreach (Tile t in board.GetTilesForRotation(board.GetTileOfUnit(currentClickedUnit)))
            {
                if (t == tile)
                {
                    Cursor.SetCursor(cursors.rotate, Vector2.zero, CursorMode.Auto);
                    return;
                }
            }
        }

        if (currentClickedUnit != null&&!isRotationState)
        {
            boardHighlighting.RefreshHighlighting();
            // Previews the route using the unit's own path data. An empty path or an occupied tile
            // draws nothing, except for enemy units, which get the route to attack range; units
            // owned by None are ignored.
            List<Tile> path = board.GetPath(currentClickedUnit.GetMyPath(), board.GetTileOfUnit(currentClickedUnit), tile);
            if (path.Count > 0 && tile.unit == null)
            {
                boardHighlighting.DisplayPath(path);
            }
            else if (tile.unit != null && tile.unit.owner != this.team&&tile.unit.owner!=PlayerState.None)
            {
                boardHighlighting.DisplayPath(board.GetPathTillInRange(currentClickedUnit, tile));
            }
        }

        if (tile.unit == null && currentClickedUnit != null)
        {
            
            if (isRotationState)
            {
                // In rotation mode only tiles one step away get the rotate cursor.
                foreach (Tile t in board.GetReachableTiles(board.GetTileOfUnit(currentClickedUnit), 1))
                {
                    if (tile == t)
                    {
                        Cursor.SetCursor(cursors.rotate, Vector2.zero, CursorMode.Auto);
                        return;
                    }
                }
            }
            else
            {
                // The move cursor appears only on tiles reachable within the unit's current
                // movement range.
                foreach (Tile t in board.GetReachableTiles(board.GetTileOfUnit(currentClickedUnit), currentClickedUnit.GetMovRange()))
                {
                    if (tile == t)
                    {
                        Cursor.SetCursor(cursors.move, Vector2.zero, CursorMode.Auto);
                        return;
                    }
                }
            }
        }
        else
        {
            if (currentClickedUnit != null && tile.unit != null && tile.unit.owner != this.team)
            {
                // Shows the flanking cursor when IsFlanked reports the target as flanked, and the
                // plain attack cursor otherwise.
                if (currentClickedUnit.IsFlanked(tile.unit))
                    Cursor.SetCursor(cursors.flankingRear, Vector2.zero, CursorMode.Auto);
                else
                    Cursor.SetCursor(cursors.attack, Vector2.zero, CursorMode.Auto);
                return;
            }
            else
                ResetCursor();
        }

        //gucci CAPTURING
        if (tile.spawnProp == this.team&&GetLord()==null)
        {
            // Before the chieftain is placed, this team's spawn tiles show the hire cursor.
            Cursor.SetCursor(cursors.hireUnit, Vector2.zero, CursorMode.Auto);
        }

        //gucci ATTACKING
        else if (tile.unit != null && tile.unit.owner != this.team)
        {
            // Reached only when nothing above returned early; CombatActionHover runs its checks
            // again for the enemy tile.
            CombatActionHover(tile);
        }

        else
        {
            ResetCursor();
        }
    }

    

    /// <summary>
    /// Uses the same conditions as CaptureAction, so the conquer cursor appears exactly on tiles
    /// that a click would capture.
    /// </summary>
    private void CaptureActionHover(Tile tile)
    {
        if (tile.team != this.team && board.GetCapturableTiles(this).Contains(tile))
        {
            if (tile.unit == null || tile.unit.owner == team)
            {
                Cursor.SetCursor(cursors.conquer, Vector2.zero, CursorMode.Auto);
            }
            else
                ResetCursor();
        }
        else
            ResetCursor();
            
    }

    /// <summary>
    /// Uses the same test MainAction applies before it opens the spawn menu.
    /// </summary>
    private void MainActionHover(Tile tile)
    {
        if (tile.team == team && tile.unit == null)
        {
            Cursor.SetCursor(cursors.hireUnit, Vector2.zero, CursorMode.Auto);
        }
        else
            ResetCursor();
    }

    /// <summary>
    /// Follows the same order as the start of LordActionHover, but the move and rotate loops don't
    /// return early and there is no chieftain placement fallback. A tile outside those ranges keeps
    /// the previous cursor.
    /// </summary>
    private void CombatActionHover(Tile tile)
    {
        if (isRotationState && currentClickedUnit)
        {
            foreach (Tile t in board.GetTilesForRotation(board.GetTileOfUnit(currentClickedUnit)))
            {
                if (t == tile)
                {
                    Cursor.SetCursor(cursors.rotate, Vector2.zero, CursorMode.Auto);
                    return;
                }
            }
        }

        if (currentClickedUnit != null&&!isRotationState)
        {
            boardHighlighting.RefreshHighlighting();
            List<Tile> path = board.GetPath(currentClickedUnit.GetMyPath(), board.GetTileOfUnit(currentClickedUnit), tile);
            if (path.Count > 0 && tile.unit == null)
            {
                boardHighlighting.DisplayPath(path);
            }
            else if (tile.unit != null && tile.unit.owner != this.team && tile.unit.owner != PlayerState.None)
            {
                boardHighlighting.DisplayPath(board.GetPathTillInRange(currentClickedUnit, tile));
            }
        }

        //gucci MOVING
        if (tile.unit == null && currentClickedUnit != null)
        {
            
            if (isRotationState)
            {
                foreach (Tile t in board.GetReachableTiles(board.GetTileOfUnit(currentClickedUnit), 1))
                {
                    if (tile == t)
                    {
                        Cursor.SetCursor(cursors.rotate, Vector2.zero, CursorMode.Auto);
                    }
                }
            }
            else
            {
                foreach (Tile t in board.GetReachableTiles(board.GetTileOfUnit(currentClickedUnit), currentClickedUnit.GetMovRange()))
                {
                    if (tile == t)
                    {
                        Cursor.SetCursor(cursors.move, Vector2.zero, CursorMode.Auto);
                    }
                }
            }
        }

        else
        {
            //gucci ATTACKING
            if (currentClickedUnit != null && tile.unit != null && tile.unit.owner != this.team)
            {
                if (currentClickedUnit.IsFlanked(tile.unit))
                    Cursor.SetCursor(cursors.flankingRear, Vector2.zero, CursorMode.Auto);
                else
                    Cursor.SetCursor(cursors.attack, Vector2.zero, CursorMode.Auto);
            }
            else
                ResetCursor();
        }

    }
    #endregion

    #region ClickActions
    public void ResetUnitsUsed()
    {
    }

    /// <summary>
    /// Rejects null, summon-sick, foreign or dead units without touching the current selection. An
    /// accepted unit replaces the old selection, gets the click shader, has its reachable tiles
    /// highlighted and its tile marked. If it hasn't attacked yet, enemies within reach from those
    /// tiles are marked too.
    /// </summary>
    public void SelectUnit(UnitClass unit)
    {
        
        if (unit && !unit.GetSummonSick()&&unit.owner==team&&unit.GetHealth()>0)
        {
            DeselectAllUnits();
            currentClickedUnit = unit;
            List<Tile> reachableTiles = board.GetReachableTiles(currentClickedUnit);

            unit.GetComponent<UnitShader>().SetClickShader();
            boardHighlighting.GetComponent<BoardHighlight>().HighlightTiles(reachableTiles, false);
            boardHighlighting.GetComponent<BoardHighlight>().
                SetClickedUnitEffect(board.GetTileOfUnit(unit));

            if (currentClickedUnit != null && currentClickedUnit.hasAttacked==false)
            {
                HighlightAttackableEnemysFor(currentClickedUnit, reachableTiles);
            }
        }
    }

    /// <summary>
    /// Clears every selection and highlight effect and leaves rotation mode even when nothing is
    /// selected; only a selected unit gets its normal shader back.
    /// </summary>
    public void DeselectAllUnits()
    {
        //deselect units
        Cursor.SetCursor(cursors.standard, Vector2.zero, CursorMode.Auto);

        boardHighlighting.GetComponent<BoardHighlight>().
            DeleteAllClickedUnitEffects();

        boardHighlighting.GetComponent<BoardHighlight>().DeleteAllHighlightEffects();
        boardHighlighting.GetComponent<BoardHighlight>().RefreshHighlighting();

        //deselect modes
        isRotationState = false;
        if (currentClickedUnit)
        {
            currentClickedUnit.GetComponent<UnitShader>().SetNormalShader();
            currentClickedUnit = null;
        }
    }

    /// <summary>
    /// Starts the attack and clears any queued target, whether or not it was this defender.
    /// </summary>
    public void AttackUnit(UnitClass attacker, UnitClass defender)
    {
        attacker.StartAttack(defender,false);
        QueuedEnemyToAttack = null;
    }

    /// <summary>
    /// Every material of a unit is tinted. Units that are summon sick, that have attacked with no
    /// movement left, or that belong to the player whose turn it isn't get Color.grey times 1.2,
    /// which is 0.6 per colour channel. All others get white. Renderer.materials returns
    /// per-renderer instances, so other objects that share the material keep their colour.
    /// </summary>
    public void UpdateUnitColour()
    {
        foreach (UnitClass u in this.GetComponentsInChildren<UnitClass>())
        {
            foreach (Renderer r in u.GetComponentsInChildren<Renderer>())
            {
                foreach (Material m in r.materials)
                {
                    if (u.GetSummonSick()||(u.hasAttacked && u.GetMovRange() <= 0) ||  this.team != GetComponentInParent<GamePhases>().currentPlayer)
                    {
                        m.color = Color.grey*1.2f;
                    }
                    else
                        m.color = Color.white;
                }

            }
        }
    }

    /// <summary>
    /// Accepts every unit, so in the callers only the other conditions decide.
    /// </summary>
    public bool CanBeUsed(UnitClass unit)
    {
            return true;
    }

    public void UseUnit(UnitClass unit)
    {
            
    }

    /// <summary>
    /// Returns the first child unit of type Chieftain, or null before one has been spawned.
    /// </summary>
    public UnitClass GetLord()
    {
        foreach (UnitClass unit in GetComponentsInChildren<UnitClass>())
        {
            if (unit.type == UnitType.Chieftain)
            {
                return unit;
            }
        }

        return null;
    }

    /// <summary>
    /// Builds a new list on each call, so changing the list doesn't change the player's children.
    /// </summary>
    public List<UnitClass> GetMyUnits()
    {
        List <UnitClass> units = new List<UnitClass>();
        foreach (UnitClass unit in GetComponentsInChildren<UnitClass>())
        {
            units.Add(unit);
        }
        return units;
    }

    public List<UnitClass> GetMyUnits(UnitType type)
    {
        List<UnitClass> units = new List<UnitClass>();
        foreach (UnitClass unit in GetComponentsInChildren<UnitClass>())
        {
            if (unit.type == type)
            {
                units.Add(unit);
            }
        }
        return units;
    }

    /// <summary>
    /// In the Chieftain phase only the chieftain counts, and it must already exist. In other phases
    /// the chieftain, summon-sick units and archers are ignored. Any other unit keeps actions
    /// available if it has movement left, or if it hasn't attacked and GetMeleeInRange finds a
    /// target.
    /// </summary>
    public bool HasUnitActionsLeft()
    {
        if (GetComponentInParent<GamePhases>().currentPhase == PhaseState.Chieftain)
        {
            UnitClass chief = GetLord();
            //movement left
            if (chief.GetMovRange() > 0)
            {
                return true;
            }
            //attack possible on melee unit
            else if (!chief.hasAttacked && board.GetMeleeInRange(chief))
            {
                return true;
            }
            //nothing left to do
            else
            {
                return false;
            }
        }
        else
        {
            foreach (UnitClass unit in GetMyUnits())
            {
                if (unit.type != UnitType.Chieftain && !unit.GetSummonSick()&&unit.type!=UnitType.Archer)
                {
                    //movement left
                    if (unit.GetMovRange() > 0)
                    {
                        return true;
                    }
                    //attack possible on melee unit
                    else if (!unit.hasAttacked && board.GetMeleeInRange(unit))
                    {
                        return true;
                    }
                }
            }
            //no unitActions left
            return false;
        }
    }

    public void ResetCursor()
    {
        Cursor.SetCursor(cursors.standard, Vector2.zero, CursorMode.Auto);
    }
    #endregion


    #region PlayerUIFunctions
    /// <summary>
    /// Recomputes income first, then updates each PlayerUI under the PlayerUI tag whose Team
    /// matches this player.
    /// </summary>
    public void updateCurrencyUI()
    {
        RecalculateCurrencyGain();

        PlayerUI[] uis = GameObject.FindGameObjectWithTag("PlayerUI").GetComponentsInChildren<PlayerUI>();
        foreach (PlayerUI playerUi in uis)
        {
            if(playerUi.Team==team)
                playerUi.UpdateCurrencyLabel( currency,currencyGain);
        }
    }

    public void RecalculateCurrencyGain()
    {
        // Income is one per owned tile plus one per unit standing on a mine, as Hire1 pays; e.g.
        // 7 tiles and 2 units on Mine tiles give 9.
        currencyGain = board.GetTilesOffPlayer(team).Count;
        foreach (UnitClass unit in GetMyUnits())
        {
            if (board.GetTileOfUnit(unit).tileProp == TilePropertys.Mine)
            {
                currencyGain++;
            }
        }
    }

    /// <summary>
    /// The count comes from the caller rather than from the board.
    /// </summary>
    public void updateTilesUI(int newTileCount)
    {
        PlayerUI[] uis = GameObject.FindGameObjectWithTag("PlayerUI").GetComponentsInChildren<PlayerUI>();
        foreach (PlayerUI playerUi in uis)
        {
            if (playerUi.Team == team)
                playerUi.UpdateTilesLabel(newTileCount);
        }
    }

    /// <summary>
    /// Each call adds one victory point and plays the gain effect for every one of this player's
    /// units standing on a victory tile, so two calls in a row count those units twice; the label
    /// then shows the total.
    /// </summary>
    public void UpdateConquerUI()
    {
        foreach (UnitClass unit in this.GetComponentsInChildren<UnitClass>())
        {
            if (board.GetTileOfUnit(unit).IsVictoryTile)
            {
                victoryPoints++;
                boardHighlighting.SetVictoryGainEffect(board.GetTileOfUnit(unit));
            }
        }
        PlayerUI[] uis = GameObject.FindGameObjectWithTag("PlayerUI").GetComponentsInChildren<PlayerUI>();
        foreach (PlayerUI playerUi in uis)
        {
            if (playerUi.Team == team)
                playerUi.UpdateVictoryPointsLabel(victoryPoints);
        }
    }
    #endregion

    #region AttackHighlighting
    /// <summary>
    /// The opponent is Player2 for Player1 and Player1 for any other team value, looked up through
    /// Game in the parents.
    /// </summary>
    public List<UnitClass> GetEnemyUnits()
    {
        PlayerState enemyTeam;
        if (team == PlayerState.Player1)
        {
            enemyTeam = PlayerState.Player2;
        }
        else
            enemyTeam = PlayerState.Player1;
        
        Player enemy = GetComponentInParent<Game>().GetPlayerOfTeam(enemyTeam);
        return enemy.GetMyUnits();
    }

    public void HighlightAttackableEnemysFor(UnitClass myUnit)
    {
        HighlightAttackableEnemysFor(myUnit, board.GetReachableTiles(myUnit));
    }

    /// <summary>
    /// Marks every enemy whose tile lies within attack range of any reachable tile or of the unit's
    /// own tile; e.g. with range 1, an enemy next to a reachable tile is marked. The unit's tile is
    /// appended to the caller's list, and an enemy in range of several tiles is added once per
    /// tile.
    /// </summary>
    public void HighlightAttackableEnemysFor(UnitClass myUnit,List<Tile> reachableTiles)
    {
        List<UnitClass> enemys = GetEnemyUnits();
        List<Tile> positionsThatCanBeAttacked = new List<Tile>();
        reachableTiles.Add(board.GetTileOfUnit(myUnit));
        foreach (Tile myUnitWalkableTile in reachableTiles)
        {
            foreach (UnitClass enemy in enemys)
            {
                if (myUnit.GetAtkRange() >= (board.GetDistanceBetweenTiles(myUnitWalkableTile, board.GetTileOfUnit(enemy))))
                {
                    positionsThatCanBeAttacked.Add(board.GetTileOfUnit(enemy));
                }
            }
        }
        boardHighlighting.HighlightAttackableUnits(positionsThatCanBeAttacked);
    }
    #endregion
}
