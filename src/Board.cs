using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
public class Board : MonoBehaviour
{

    /// <summary>
    /// How big the 2d tilemap is going to be
    /// </summary>
    public int xSize, ySize;
    /// <summary>
    /// pseudo 2d array for all the Tiles in the Parent object which have the tile script attached. 
    /// ERROR: if a tile is double defined in a tilemap, or their coordinates corespond to the same pseudo 2d array position, the last tile gets overriden.
    /// </summary>
    public Tile[,] tileGrid;
    /// <summary>
    /// Singelton board instance. can be accessed from anywhere via Board.Instace
    /// </summary>
    public static Board Instace = null;
    /// <summary>
    /// Awake is called when instantiated
    /// Generates the 2 dimensional array and sets up all the tiles in the grid
    /// </summary>
    public void Awake()
    {
        if (Instace == null)
            Instace = this;
        else
            Destroy(this);
        tileGrid = new Tile[xSize, ySize];

        foreach (Tile item in GetComponentsInChildren<Tile>())
        {

            // Tiles outside xSize by ySize are left out of the grid and only logged.
            if (item.coordinates[0] < xSize && item.coordinates[1] < ySize)
            {
                if (item.IsVictoryTile)
                {
                    GetComponent<BoardHighlight>().SetVictoryTileEffect(item);
                }
                tileGrid[item.coordinates[0], item.coordinates[1]] = item;
            }
            else
                print("there was a tile out of range");
        }
    }
    /// <summary>
    /// sends a reference of a clicked tile to the current player.
    /// </summary>
    /// <param name="tile">the reference to the clicked tile</param>
    public void SendTileToPlayer(Tile tile)
    {
        // Looks up the object tagged "Game" on every call.
        GameObject.FindGameObjectWithTag("Game").GetComponent<GamePhases>().GetCurrentPlayer().TileGotClicked(tile);
    }
    /// <summary>
    /// sends a reference of a hovered tile to the current player.
    /// </summary>
    /// <param name="tile">the reference to the hovered tile</param>
    public void SendHoverToPlayer(Tile tile)
    {
        GameObject.FindGameObjectWithTag("Game").GetComponent<GamePhases>().GetCurrentPlayer().TileGotHovered(tile);
    }
    /// <summary>
    /// gets the reference to the tile it the 2d array with the given coordinates
    /// </summary>
    /// <param name="x">the 1. coordinate of the tile to get</param>
    /// <param name="y">the 2. coordinate of the tile to get</param>
    /// <returns>reference to the tile the given coordinates. null if there are none</returns>
    public Tile GetTileAtCoordinate(int x, int y)
    {
        // Coordinates outside the grid give null rather than throwing.
        if (xSize > x && x >= 0 && ySize > y && y >= 0)
        {
            return tileGrid[x, y];
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// gets a list of all Tiles around the given coordinate
    /// </summary>
    /// <param name="x">the 1. coordinate to check around</param>
    /// <param name="y">the 2. coordinate to check around</param>
    /// <returns>all tiles around the given coordinate</returns>
    public List<Tile> GetTilesSurounding(int x, int y)
    {
        List<Tile> tileList = new List<Tile>();
        for (int i = x - 1; i <= x + 1; i++)
        {
            for (int j = y - 1; j <= y + 1; j++)
            {
                if (i != x || j != y)
                {
                    Tile tiletemp = GetTileAtCoordinate(i, j);
                    if (tiletemp != null)
                    {
                            tileList.Add(tiletemp);
                    }
                }
            }
        }

        return tileList;
    }
    /// <summary>
    /// if there is an unit of the other team in reach of the unit checks in 4 directions
    /// </summary>
    /// <param name="unit"></param>
    /// <returns></returns>
    public bool GetMeleeInRange(UnitClass unit)
    {
        Tile tileOfCurrntUnit = GetTileOfUnit(unit);
        int x = tileOfCurrntUnit.coordinates[0];
        int y = tileOfCurrntUnit.coordinates[1];

        for (int i = x - 1; i <= x + 1; i++)
        {
            if (i != x)
            {
                Tile tiletemp = GetTileAtCoordinate(i, y);
                if (tiletemp != null)
                {
                    if (tiletemp.unit != null && unit != null)
                    {
                        // Unity's bool conversion also rejects units that have been destroyed but
                        // are not yet null.
                        if (tiletemp.unit && tiletemp.unit.owner != unit.owner)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        for (int i = y - 1; i <= y + 1; i++)
        {
            if (i != y)
            {
                Tile tiletemp = GetTileAtCoordinate(x, i);
                if (tiletemp != null)
                {
                    if (tiletemp.unit != null && unit != null)
                    {
                        if (tiletemp.unit && tiletemp.unit.owner != unit.owner)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }


    /// <summary>
    /// gets all tiles surounding the given unit
    /// </summary>
    /// <param name="unit">the unit around which the tiles should be</param>
    /// <returns></returns>
    public List<Tile> GetTilesSurounding(UnitClass unit)
    {
        if (unit == null)
            return null;
        Tile tileOfCurrntUnit = GetTileOfUnit(unit);
        int x = tileOfCurrntUnit.coordinates[0];
        int y = tileOfCurrntUnit.coordinates[1];

        return GetTilesSurounding(x, y);
    }
    /// <summary>
    /// gets capturable tiles calculated with the current unit and tile state
    /// </summary>
    /// <param name="currentPlayer">the player which is currently begining its turn</param>
    /// <returns></returns>
    public List<Tile> GetCapturableTiles(Player currentPlayer)
    {
        List<UnitClass> unitsThatCanConquer = new List<UnitClass>();

        unitsThatCanConquer.Add(currentPlayer.GetLord());
        foreach (UnitClass unit in currentPlayer.GetMyUnits(UnitType.Archer))
        {
            unitsThatCanConquer.Add(unit);
        }

        List<Tile> capturableTiles = new List<Tile>();

        foreach (UnitClass unit in unitsThatCanConquer)
        {
            foreach (Tile tile in GetComponent<Board>().GetTilesSurounding(unit))
            {
                if (tile.team != currentPlayer.team)
                {
                    if (tile.unit == null || tile.unit.owner == unitsThatCanConquer[0].owner)
                    {
                        if (tile.tileProp != TilePropertys.Blocked)
                            capturableTiles.Add(tile);
                    }
                }
            }
        }
        // Neighbourhoods of nearby units overlap, so the same tile can be added more than once.
        capturableTiles = capturableTiles.Distinct().ToList();
        return capturableTiles;
    }
    /// <summary>
    /// gets an unit opportunity if there is one
    /// </summary>
    /// <param name="checkedTile">in which direction around the tile to check</param>
    /// <param name="team">the team currently checking for</param>
    public Tile GetOpportunityOnTile(Tile checkedTile, PlayerState team)
    {
        foreach (Tile item in GetTilesSurounding(checkedTile.coordinates[0], checkedTile.coordinates[1]))
        {
            if (item.unit != null)
            {
                if (item.unit.type == UnitType.Swordsman && item.unit.owner != team)
                    return item;
            }
        }
        return null;
    }

    /// <summary>
    /// returns the tile in the 2d grid where the unit is located. 
    /// ERROR: this call is very intensive due to iterating over the whole grid.
    /// </summary>
    public Tile GetTileOfUnit(UnitClass unit)
    {
        if (unit != null)
        {
            Tile item;

            for (int i = 0; i < tileGrid.GetLength(0); i++)
                for (int j = 0; j < tileGrid.GetLength(1); j++)
                {
                    item = tileGrid[i, j];
                    if (item.unit == unit)
                    {
                        return item;
                    }
                }
        }
        print((unit != null ? unit.name : "null") + " did not return a tile as position");
        return null;
    }
    /// <summary>
    /// Returns all the tiles that are owned by the gven player
    /// </summary>
    /// <param name="player">the player you want all the tiles that are under ownership of</param>
    /// <returns>a list of tiles owned by a given player</returns>
    public List<Tile> GetCapturedTiles(PlayerState player)
    {
        List<Tile> playerOwnedTiles = new List<Tile>();
        foreach (Tile item in tileGrid)
        {
            if (item.team == player)
                playerOwnedTiles.Add(item);
        }

        return playerOwnedTiles;
    }
    /// <summary>
    /// gets all the tiles in a certain range around a given tile that are NOT blocked
    /// </summary>
    /// <param name="startTile">around which tile to gather</param>
    /// <param name="range">how far away around the tile do you want to gather</param>
    /// <returns>list of all tiles around a given Tile</returns>
    public List<Tile> GetReachableTiles(Tile startTile, int range)
    {
        List<Tile> tiles = FindPaths(startTile, range).Keys.ToList();
        return tiles;
    }

    public List<Tile> GetTilesForRotation(Tile startTile)
    {
        int startX = startTile.coordinates[0];
        int startY = startTile.coordinates[1];

        List<Tile> tiles = new List<Tile>();
        tiles.Add(GetTileAtCoordinate(startX, startY + 1));
        tiles.Add(GetTileAtCoordinate(startX + 1, startY));
        tiles.Add(GetTileAtCoordinate(startX, startY - 1));
        tiles.Add(GetTileAtCoordinate(startX - 1, startY));
        tiles.RemoveAll(tile => tile == null);
        return tiles;
    }
    /// <summary>
    /// gets all reachable tiles for a given unit by its movement range
    /// </summary>
    /// <param name="unit">the unit in question</param>
    /// <returns>a list of tiles reachable by the unit with its moverange</returns>
    public List<Tile> GetReachableTiles(UnitClass unit)
    {
        Tile start = GetTileOfUnit(unit);

        return GetReachableTiles(start, unit.GetMovRange());
    }
    /// <summary>
    /// gets a dictionary of tile -> tile which where visited on the unit->movrange search
    /// (imagine steps were to the end, would be the path there
    /// </summary>
    /// <param name="unit">the unit for which you want to get a dictionary</param>
    /// <returns>Dictionary of Tile where "visited" -> how you got there</returns>
    public Dictionary<Tile, Tile> FindPaths(UnitClass unit)
    {
        return FindPaths(GetTileOfUnit(unit), unit.GetMovRange());
    }
    /// <summary>
    /// gets a dictionary of tile -> tile which where visited on the start -> range search
    /// (imagine steps were to the end, would be the path there
    /// </summary>
    /// <param name="tile">the tile at which you want to start your search</param>
    /// <param name="range">how long the path should be</param>
    /// <returns>Dictionary of Tile where "visited" -> how you got there</returns>
    public Dictionary<Tile, Tile> FindPaths(Tile startTile, int range)
    {
        Dictionary<Tile, Tile> visited = new Dictionary<Tile, Tile>();

        bool[,] defaultBoard = new bool[xSize, ySize];

        for (int i = 0; i < xSize; i++)
        {
            for (int j = 0; j < ySize; j++)
            {
                defaultBoard[i, j] = false;
            }
        }

        List<Tile> thisRound = new List<Tile>();
        List<Tile> nextRound = new List<Tile>();
        thisRound.Add(startTile);

        for (int i = range; i > 0; i--)
        {
            while (thisRound.Count > 0)
            {
                Tile poped = thisRound[0];

                // A null tile in the frontier (for example a null start) makes the whole search
                // return null, not an empty map.
                if (poped == null)
                    return null;

                thisRound.Remove(poped);
                Tile[] possibleWays = new Tile[4];

                Tile tileTemp;
                tileTemp = GetTileAtCoordinate(poped.coordinates[0], poped.coordinates[1] + 1);
                if (tileTemp != null)
                {
                    possibleWays[0] = tileTemp;
                }
                tileTemp = GetTileAtCoordinate(poped.coordinates[0], poped.coordinates[1] - 1);
                if (tileTemp != null)
                {
                    possibleWays[1] = tileTemp;
                }
                tileTemp = GetTileAtCoordinate(poped.coordinates[0]+1, poped.coordinates[1]);
                if (tileTemp != null)
                {
                    possibleWays[2] = tileTemp;
                }
                tileTemp = GetTileAtCoordinate(poped.coordinates[0]-1, poped.coordinates[1]);
                if (tileTemp != null)
                {
                    possibleWays[3] = tileTemp;
                }

                for (int j = 0; j < possibleWays.Length; j++)
                {
                    if (possibleWays[j] != null)
                    {
                        if (xSize > possibleWays[j].coordinates[0] && possibleWays[j].coordinates[1] >= 0 && possibleWays[j].coordinates[0] >= 0 && ySize > possibleWays[j].coordinates[1] && possibleWays[j].coordinates[1] >= 0)
                            if(defaultBoard.GetLength(0)> possibleWays[j].coordinates[0] && defaultBoard.GetLength(1) > possibleWays[j].coordinates[1])
                                if(!defaultBoard[possibleWays[j].coordinates[0], possibleWays[j].coordinates[1]])
                        if (possibleWays[j] != null && !defaultBoard[possibleWays[j].coordinates[0], possibleWays[j].coordinates[1]])
                        {
                            // A tile is marked on first sight even if occupied. Occupied tiles are
                            // never entered or expanded, so they block paths through them.
                            defaultBoard[possibleWays[j].coordinates[0], possibleWays[j].coordinates[1]] = true;

                            if (!possibleWays[j].IsOccupied)
                            {
                                visited.Add(possibleWays[j], poped);
                                nextRound.Add(possibleWays[j]);
                            }
                        }
                    }
                }
            }
            thisRound.Clear();
            thisRound.AddRange(nextRound);
            nextRound.Clear();
        }

        return visited;
    }

    /// <summary>
    /// gets a count list of all tiles reachable for a given unit
    /// </summary>
    /// <param name="unitMind">the pathfind memory of the unit</param>
    /// <returns></returns>
    public List<Tile> GetPath(UnitClass.MovementMemory unitMind)
    {
        return GetPath(unitMind.GetUnit(), unitMind.TargetTile);
    }
    /// <summary>
    /// gets a count list of all tiles reachable for a given unit
    /// </summary>
    /// <param name="unit">the unit for which the list is</param>
    /// <param name="TargetTile">the targettile</param>
    /// <returns></returns>
    public List<Tile> GetPath(UnitClass unit, Tile TargetTile)
    {
        Dictionary<Tile, Tile> paths;
        if (unit.HasPath())
        {
            paths = unit.GetMyPath();
        }
        else
        {
            paths = FindPaths(unit);
        }
        return GetPath(paths, GetTileOfUnit(unit), TargetTile);
    }
    /// <summary>
    /// gets a list of tiles to travel to the end of a path
    /// </summary>
    /// <param name="paths">the dictionary tile tile which describes the path</param>
    /// <param name="origin">the unit for which to get the path for</param>
    /// <param name="TargetTile">the target of the path</param>
    /// <returns></returns>
    public List<Tile> GetPath(Dictionary<Tile, Tile> paths, Tile origin, Tile TargetTile)
    {
        List<Tile> path = new List<Tile>();
        Tile wayBack = TargetTile;

        while (wayBack != origin && wayBack != null && paths.Keys.Contains(wayBack))
        {
            path.Add(wayBack);
            wayBack = paths[wayBack];
        }
        path.Reverse();
        return path;
    }
    /// <summary>
    /// gets all tiles owned by the given player
    /// </summary>
    /// <param name="player">the player you want all the tiles that are under ownership of</param>
    /// <returns>a list of tiles owned by a given player</returns>
    public List<Tile> GetTilesOffPlayer(PlayerState player)
    {
        // Reads child components rather than the grid, so it also includes tiles that never made
        // it into tileGrid.
        List<Tile> tiles = new List<Tile>();
        foreach (Tile tile in GetComponentsInChildren<Tile>())
        {
            if (tile.team == player)
                tiles.Add(tile);
        }
        return tiles;
    }
    /// <summary>
    /// gets all Victory tiles owned by the given player
    /// </summary>
    /// <param name="player">the player you want all the Victory tiles that are under ownership of</param>
    /// <returns>a list of Victory tiles owned by a given player</returns>
    public List<Tile> GetConquerTilesOffPlayer(PlayerState player)
    {
        List<Tile> tiles = new List<Tile>();
        foreach (Tile tile in GetTilesOffPlayer(player))
        {
            if (tile.team == player && tile.IsVictoryTile)
                tiles.Add(tile);
        }
        return tiles;
    }
    /// <summary>
    /// gets the distance between two tiles ON THE GRID.
    /// !not to be confused with the actuel gameplay round counter! eg. 
    /// 
    /// (0,0) ----------------------> (0,2)
    ///   |														  |
    ///   |														  |
    ///   |														  |
    ///   |														  |
    ///   |														  |
    ///       V														  V
    ///   (2,0)  ----------------------> (2,2)
    /// 
    /// </summary>
    /// <param name="A">from within</param>
    /// <param name="B">to within</param>
    /// <returns>the distance between tiles on the grid starting at 0,0</returns>
    public int GetDistanceBetweenTiles(Tile A, Tile B)
    {
        if (A != null && B != null)
        {
            int xDif = A.coordinates[0] - B.coordinates[0];
            int yDif = A.coordinates[1] - B.coordinates[1];

            return Mathf.Abs(xDif) + Mathf.Abs(yDif);
        }
        print("you had to F**k up a lot to read this print. Congrats. even i only managed this once. -Zalrolio");
        // int.MaxValue makes any "distance <= range" test fail when a tile is null.
        return int.MaxValue;
    }
    /// <summary>
    /// tells the current player to reset its cursor
    /// </summary>
    void SendExitHoverToPlayer()
    {
        GetComponentInParent<GamePhases>().GetCurrentPlayer().ResetCursor();
    }

    /// <summary>
    /// gets you the entire path to for an unit inside its range to be inside its atkrange
    /// </summary>
    /// <param name="unit">the origin unit</param>
    /// <param name="targetTile">the target tile</param>
    /// <returns>a list of tiles describing the path to be in atkrange</returns>
    public List<Tile> GetPathTillInRange(UnitClass unit, Tile targetTile)
    {
        if(GetDistanceBetweenTiles(GetTileOfUnit(unit), targetTile)<= unit.GetAtkRange())
        {
            return new List<Tile>();
        }

        Dictionary<Tile, Tile> paths = FindPaths(unit);
        int atkRange = unit.GetAtkRange();
        Tile startTile = GetTileOfUnit(unit);
        Tile tileTemp;
        Tile closestTile =null;

        // Scans the square of side 2*atkRange+1 around the target and keeps only tiles within
        // Manhattan distance atkRange.
        for (int i = targetTile.coordinates[0] - atkRange; i <= targetTile.coordinates[0] + atkRange; i++)
        {
            for (int j = targetTile.coordinates[1] - atkRange; j <= targetTile.coordinates[1] + atkRange; j++)
            {
                if (GetTileAtCoordinate(i, j) != null)
                {
                    if (GetDistanceBetweenTiles(targetTile, GetTileAtCoordinate(i, j)) <= atkRange)
                    {
                        tileTemp = GetTileAtCoordinate(i, j);
                        if (paths.ContainsKey(tileTemp))
                        {
                            // Picks by straight grid distance from the start, not by path length.
                            // On a tie the first tile found (lowest x, then lowest y) is kept.
                            if (closestTile == null || GetDistanceBetweenTiles(startTile, tileTemp)<GetDistanceBetweenTiles(startTile, closestTile))
                            {
                                closestTile = tileTemp;
                            }
                        }
                    }
                }
            }
        }

        if (closestTile != null)
        {
            return GetPath(paths, startTile, closestTile);
        }
        return null;
    }

    /// <summary>
    /// gets you the entire path to an unit inside its range to be inside its atkrange
    /// </summary>
    /// <param name="unit"></param>
    /// <param name="targetUnit"></param>
    /// <returns></returns>
    public List<Tile> GetPathTillInRange(UnitClass unit, UnitClass targetUnit)
    {
        return GetPathTillInRange(unit, GetTileOfUnit(targetUnit)); 
    }
}
