/*
 * Sets up a match when enabled and decides its winner. OnEnable wires the Board and its
 * BoardHighlight into GamePhases, repaints the board, marks the current player's spawn tiles and
 * resets each player UI's victory point display. CheckForWinners tests every child Player. A
 * player wins by reaching VictoryPointsToWin or when the opposing lord is gone or at zero health;
 * if both players qualify, the higher victory point total decides.
 */
using System.Collections.Generic;
using UnityEngine;

public class Game : MonoBehaviour
{
    public GameObject[] AllUnitTypes;
    [SerializeField]
    private Board board;
    [SerializeField]
    private BoardHighlight boardHighlighting;

    public int VictoryPointsToWin;
    public GameObject WinScreen;
    public GameObject UnitStatsOverlay;

    public AudioSource TileSoundPlayer;

    public Dictionary<PlayerState, GameObject> PlayerList = new Dictionary<PlayerState, GameObject>();

    void OnEnable()
    {
        board = GameObject.FindGameObjectWithTag("Board").GetComponent<Board>();
        boardHighlighting = board.GetComponent<BoardHighlight>();

        GetComponent<GamePhases>().InitGamePhase(board, boardHighlighting);
        // Repainting must come before ShowLordSpawn, because RefreshHighlighting recolours every
        // tile and would overwrite the lord tint.
        boardHighlighting.RefreshHighlighting();

        boardHighlighting.ShowLordSpawn(GetComponent<GamePhases>().currentPlayer);

        foreach (PlayerUI playerUI in GetComponentsInChildren<PlayerUI>())
        {
            playerUI.victoryPointsToWin = VictoryPointsToWin;
            playerUI.UpdateVictoryPointsLabel(0);
        }
    }

    /// <summary>
    /// Returns the first prefab whose UnitClass type matches, or null if none does. Every entry
    /// must carry a UnitClass component.
    /// </summary>
    public GameObject GetUnitPrefabOfType(UnitType unitType)
    {
        foreach (var item in AllUnitTypes)
        {
            if (item.GetComponent<UnitClass>().type == unitType)
            {
                return item;
            }
        }
        return null;
    }

    public void EndGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Searches only direct children and returns the first Player of that team, or null if there is
    /// none.
    /// </summary>
    public Player GetPlayerOfTeam(PlayerState team)
    {
        foreach (Transform child in transform)
        {
            if (child.GetComponent<Player>() != null)
            {
                if (child.GetComponent<Player>().team == team)
                {
                    return child.GetComponent<Player>();
                }
            }
        }
        return null;
    }

    public void CheckForWinners()
    {
        Player winner = null;
        int winningPlayers = 0;
        foreach (Player child in GetComponentsInChildren<Player>())
        {
            if (child != null)
            {
                if (HasPlayerWon(child.team))
                {
                    winningPlayers++;
                    winner = child;
                }
            }
        }

        if (winningPlayers == 1)
        {
            Win(winner);
        }
        // When both players qualify, the higher victory point total wins. With equal totals, no
        // win screen is shown.
        if (winningPlayers > 1)
        {
            Player one = GetPlayerOfTeam(PlayerState.Player1);
            Player two = GetPlayerOfTeam(PlayerState.Player2);

            if (one.victoryPoints == two.victoryPoints)
            {
                //this should never happen
                return;
            }
            else if (one.victoryPoints > two.victoryPoints)
            {
                Win(one);
            }
            else
            {
                Win(two);
            }
        }
    }

    /// <summary>
    /// The win image is set only if the WinScreen object has a WinScreen component; the screen is
    /// activated either way.
    /// </summary>
    private void Win(Player winner)
    {
        if (WinScreen.GetComponent<WinScreen>() != null)
        {
            WinScreen.GetComponent<WinScreen>().SetWinImage(winner);
        }
        WinScreen.SetActive(true);
    }

    /// <summary>
    /// No one can win while GamePhases reports the first round. Example: with VictoryPointsToWin at
    /// 10, a player on 10 points wins. Otherwise a player wins when the opposing player has no lord
    /// or that lord's health is 0 or less.
    /// </summary>
    private bool HasPlayerWon(PlayerState player)
    {
        if (GetComponent<GamePhases>().FirstRound)
        {
            return false;
        }
        if (GetPlayerOfTeam(player).victoryPoints >= VictoryPointsToWin)
        {
            return true;
        }
        UnitClass lord = null;
        switch (player)
        {
            case PlayerState.Player1:
                lord = GetPlayerOfTeam(PlayerState.Player2).GetLord();
                if (null == lord || lord.GetHealth() <= 0)
                {
                    return true;
                }
                break;
            case PlayerState.Player2:
                lord = GetPlayerOfTeam(PlayerState.Player1).GetLord();
                if (null == lord || lord.GetHealth() <= 0)
                {
                    return true;
                }
                break;
            default:
                break;
        }
        return false;
    }
}
