using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's scenes with the host's typed commands, as a player would.</summary>
static class Play
{
    public static StringWriter Log;

    public static void MainMenu()
    {
        GamePhases.turnTimerEnabled = true;
        GamePhases.turnTimer = 120f;
        GamePhases.cameraPanOnTurnBegin = true;
        Random.InitState(7);
        Log = new StringWriter();
        Host.Output = Log;
        Host.Start();
    }

    /// <summary>Runs typed commands; no script may throw or log an error on the way.</summary>
    public static void Run(params string[] lines)
    {
        foreach (string line in lines) Host.Run(line);
        Assert.DoesNotContain("exception:", Log.ToString());
        Assert.DoesNotContain("error:", Log.ToString());
    }

    public static void NewGame()
    {
        MainMenu();
        Run("press Play", "press Map001", "press StartGame");
    }

    /// <summary>Both lords placed: Player1's first Chieftain phase, tutorial closed.</summary>
    public static void Lords()
    {
        NewGame();
        Run("press CloseTutorial", "click 0 2", "click 7 2", "press CloseTutorial");
    }

    public static GamePhases Phases { get { return GameObject.FindWithTag("Game").GetComponent<GamePhases>(); } }
    public static Player Side(PlayerState team) { return GameObject.FindWithTag("Game").GetComponent<Game>().GetPlayerOfTeam(team); }
    public static Tile Tile(int x, int y) { return Host.Tile(x, y).GetComponent<Tile>(); }

    /// <summary>A component by its object's name, active or not, in the loaded scene.</summary>
    public static T Find<T>(string name) where T : Component
    {
        return Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)
            .SelectMany(t => t.GetComponentsInChildren<T>(true)).First(c => c.name == name);
    }

    public static string Text(string name)
    {
        Component label = Find<Transform>(name);
        return label.GetComponent<TMP_Text>()?.text ?? label.GetComponent<Text>().text;
    }

    /// <summary>Places a unit as buying it does, rested so that it can act at once.</summary>
    public static UnitClass Spawn(UnitType type, PlayerState team, int x, int y)
    {
        UnitClass unit = UnitClass.SpawnUnbuffedAt(Tile(x, y), type, Side(team)).GetComponent<UnitClass>();
        unit.ResetSummonSick();
        return unit;
    }

    public static void To(PhaseState phase)
    {
        for (int i = 0; i < 10 && Phases.currentPhase != phase; i++) Run("press EndPhaseButton");
        Assert.Equal(phase, Phases.currentPhase);
    }
}
