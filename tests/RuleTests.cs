/*
 * Tests the game's rules by building a board through the Play helpers, spawning units at board
 * coordinates and replaying scripted clicks, hovers and button presses, then checking health,
 * paths, tiles, the win screen, sounds and map loading. Most tests begin with Play.Lords(), while
 * the win test uses Play.NewGame() and the map test uses Play.MainMenu(). The Board property and
 * every GameObject lookup run again after that setup, so they reach the objects of the current
 * scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on, related cases grouped.</summary>
public class RuleTests
{
    /// <summary>
    /// Looked up by tag on every read, so it never holds a Board from an earlier scene.
    /// </summary>
    static Board Board { get { return GameObject.FindWithTag("Board").GetComponent<Board>(); } }

    [Fact]
    public void StatPointsBuffsAndUnitPrices()
    {
        var stat = new Stat("Health") { BaseValue = 3 };
        // Spending more than is left is refused and leaves the points unchanged. True means points
        // remain afterwards: 3 minus 1 leaves 2 and returns true, then 2 minus 2 leaves 0 and
        // returns false.
        Assert.False(stat.UsePoints(4));
        Assert.Equal(3, stat.currentPoints);
        Assert.True(stat.UsePoints(1));
        Assert.False(stat.UsePoints(2));
        Assert.Equal(0, stat.currentPoints);
        // From a base of 3, buffs of 2 and then 1 end at a maximum of 4, not 6, so the second buff
        // does not add onto the first. Current points are refilled to that maximum.
        stat.BuffMe(2);
        stat.BuffMe(1);
        Assert.Equal((4, 4), (stat.GetMax(), stat.currentPoints));

        Assert.Equal(13, UnitClass.GetCost(new[] { 1, 0, 2 }));
    }

    [Fact]
    public void ArmourCountsUnlessTheSwordsmanIsStruckFromBehind()
    {
        Play.Lords();
        UnitClass front = Play.Spawn(UnitType.Swordsman, PlayerState.Player1, 3, 1);
        UnitClass rear = Play.Spawn(UnitType.Swordsman, PlayerState.Player1, 5, 1);
        UnitClass side = Play.Spawn(UnitType.Swordsman, PlayerState.Player1, 4, 0);
        UnitClass defender = Play.Spawn(UnitType.Swordsman, PlayerState.Player2, 4, 1);
        UnitClass archer = Play.Spawn(UnitType.Archer, PlayerState.Player2, 4, 3);
        // Of the three attackers around the defender at (4,1), only the one at (5,1) counts as
        // flanking it.
        Assert.Equal((false, true, false), (front.IsFlanked(defender), rear.IsFlanked(defender), side.IsFlanked(defender)));
        Assert.Equal((false, true), (Play.Spawn(UnitType.Swordsman, PlayerState.Player1, 3, 3).IsFlanked(archer), Play.Spawn(UnitType.Rider, PlayerState.Player1, 4, 4).IsFlanked(archer)));

        Play.To(PhaseState.Combat);
        // The front blow leaves the defender at 8. The rear blow ignores armour and takes 4 more,
        // down to 4.
        Play.Run("click 3 1", "click 4 1");
        Assert.Equal(8, defender.GetHealth());
        Play.Run("click 5 1", "click 4 1");
        Assert.Equal(4, defender.GetHealth());
    }

    [Fact]
    public void RiderChargesArcherShootsFurtherFromHighGroundAndSwordsmanStrikesLeavers()
    {
        Play.Lords();
        UnitClass rider = Play.Spawn(UnitType.Rider, PlayerState.Player1, 1, 0);
        UnitClass target = Play.Spawn(UnitType.Swordsman, PlayerState.Player2, 6, 0);
        UnitClass archer = Play.Spawn(UnitType.Archer, PlayerState.Player1, 2, 3);
        UnitClass far = Play.Spawn(UnitType.Archer, PlayerState.Player2, 5, 3);
        // The archers' ranges differ by one, 3 against 2, which the test name puts down to high
        // ground.
        Assert.Equal(3, archer.GetAtkRange());
        Assert.Equal(2, far.GetAtkRange());
        Play.To(PhaseState.Combat);

        // The rider stops on (5,0), next to its target, which falls to 7 health. The rider's
        // attack reads 3 after the charge.
        Play.Run("click 1 0", "click 6 0");
        Assert.Same(rider, Play.Tile(5, 0).unit);
        Assert.Equal(7, target.GetHealth());
        Assert.Equal(3, rider.GetAttack());

        Play.Run("click 2 3", "click 5 3");
        Assert.Equal(3, far.GetHealth());
        // The arrow object no longer exists once the shot has resolved.
        Assert.False(Object.FindObjectOfType<Arrow>());

        UnitClass guard = Play.Spawn(UnitType.Swordsman, PlayerState.Player2, 3, 2);
        UnitClass runner = Play.Spawn(UnitType.Rider, PlayerState.Player1, 1, 1);
        // Hovering (3,1) marks (2,1) with an opportunity warning because of the guard at (3,2).
        // After the move the runner has 4 health, while the guard stays at 10.
        Play.Run("click 1 1", "hover 3 1");
        Assert.Contains(Play.Tile(2, 1).GetComponentsInChildren<Transform>(), t => t.name == "OpportunityWarning(Clone)");
        Play.Run("click 3 1");
        Assert.Same(runner, Play.Tile(3, 1).unit);
        Assert.Equal(4, runner.GetHealth());
        Assert.Equal(10, guard.GetHealth());
    }

    [Fact]
    public void PathsGoAroundBlockedAndOccupiedTilesAndStopInRange()
    {
        Play.Lords();
        UnitClass sword = Play.Spawn(UnitType.Swordsman, PlayerState.Player1, 3, 2);
        Play.Spawn(UnitType.Archer, PlayerState.Player2, 3, 3);
        // Tiles are compared by name, and the unit's own tile is excluded.
        var reachable = Board.GetReachableTiles(sword).Select(t => t.name).ToList();
        Assert.Contains("Tile [4,1]", reachable);
        Assert.DoesNotContain("Tile [4,2]", reachable);
        Assert.DoesNotContain("Tile [3,3]", reachable);
        Assert.DoesNotContain("Tile [4,3]", reachable);
        Assert.DoesNotContain("Tile [3,2]", reachable);

        // An empty path means the target is already in range, and null means no path reaches range
        // of (7,2). The path to (5,1) ends at (4,1), one step short.
        Assert.Empty(Board.GetPathTillInRange(sword, Play.Tile(3, 3)));
        Assert.Null(Board.GetPathTillInRange(sword, Play.Tile(7, 2)));
        Assert.Equal(new[] { "Tile [3,1]", "Tile [4,1]" }, Board.GetPathTillInRange(sword, Play.Tile(5, 1)).Select(t => t.name));
    }

    [Fact]
    public void CapturableTilesLieAroundLordAndArchersButNotBlockedOrEnemyHeld()
    {
        Play.Lords();
        Play.Spawn(UnitType.Archer, PlayerState.Player1, 3, 3);
        Play.Spawn(UnitType.Swordsman, PlayerState.Player1, 2, 2);
        Play.Spawn(UnitType.Swordsman, PlayerState.Player2, 4, 3);
        Play.Spawn(UnitType.Swordsman, PlayerState.Player1, 1, 0);
        // Sorted because the order of the returned tiles is not fixed.
        var capturable = Board.GetCapturableTiles(Play.Side(PlayerState.Player1)).Select(t => t.name).OrderBy(n => n);
        Assert.Equal(new[] { "Tile [2,2]", "Tile [2,3]", "Tile [2,4]", "Tile [3,2]", "Tile [3,4]", "Tile [4,4]" }, capturable);
    }

    [Fact]
    public void WinnerIsDecidedAfterTheFirstRoundByPointsOrTheFallenLord()
    {
        Play.NewGame();
        Play.Run("press CloseTutorial", "click 0 2");
        Game game = GameObject.FindWithTag("Game").GetComponent<Game>();
        GameObject winScreen = Play.Find<WinScreen>("WinScreen").gameObject;
        // Even 5 points produce no winner before the first round has ended.
        Play.Side(PlayerState.Player1).victoryPoints = 5;
        game.CheckForWinners();
        Assert.False(winScreen.activeSelf);

        Play.Side(PlayerState.Player1).victoryPoints = 0;
        Play.Run("click 7 2", "press CloseTutorial");
        Play.Side(PlayerState.Player1).victoryPoints = 5;
        Play.Side(PlayerState.Player2).victoryPoints = 5;
        // A 5 to 5 tie produces no winner, and 6 against 5 gives the win to player two.
        game.CheckForWinners();
        Assert.False(winScreen.activeSelf);
        Play.Side(PlayerState.Player2).victoryPoints = 6;
        game.CheckForWinners();
        Assert.Equal((true, "PlayerTwoWins"), (winScreen.activeSelf, winScreen.GetComponent<WinScreen>().winImage.sprite.name));

        Play.Lords();
        // Play.Lords() rebuilt the scene, so the Game and the win screen are looked up again. A
        // blow of 15 to the unit on (7,2) gives the win to player one.
        Play.Tile(7, 2).unit.UseHealth(15);
        GameObject.FindWithTag("Game").GetComponent<Game>().CheckForWinners();
        Assert.Equal("PlayerOneWins", Play.Find<WinScreen>("WinScreen").winImage.sprite.name);
    }

    [Fact]
    public void SoundPoolsFallBackToTheFailSound()
    {
        Play.Lords();
        Play.Spawn(UnitType.Archer, PlayerState.Player2, 1, 2);
        Play.Run("click 1 2");
        // The action sound on (0,2)'s unit comes from the fail pool.
        Assert.Equal("FAILSound1", Play.Tile(0, 2).unit.actionSoundPlayer.clip.name);

        GameSoundHolder box = GameObject.FindWithTag("Game").GetComponent<GameSoundHolder>();
        // With the fail pool empty, asking for a sound yields null and logs a warning instead.
        box.FAILSound = new AudioClip[0];
        Assert.Null(box.GetRandomOf(box.AxeAtkSound));
        Assert.Contains("warning: there was no sound found for", Play.Log.ToString());
    }

    [Fact]
    public void MapHookPadsTheMapNumber()
    {
        Play.MainMenu();
        var hook = new GameObject("Hook").AddComponent<LoadMapHook>();
        // The private static field map is read through reflection to see which object SetMap
        // loaded.
        var field = typeof(LoadMapHook).GetField("map", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        foreach (string name in new[] { "Map007", "Map042", "Map123" })
        {
            var map = new GameObject(name);
            Resources.Add("Maps/" + name, map);
            // Substring(3) turns "Map007" into 7, so the hook must pad 7 back to "007" to find
            // "Maps/Map007".
            hook.SetMap(int.Parse(name.Substring(3)));
            Assert.Same(map, field.GetValue(null));
        }
    }
}
