/*
 * Drives the game end to end as a player would, with one xUnit fact per feature. Each test first
 * rebuilds its scene with Play.MainMenu, Play.NewGame or Play.Lords, then feeds input either as
 * Play.Run command strings or by calling controls directly. It then checks scene objects, UI
 * texts, sounds and static settings. Frames advance only through Engine.Step, Host.Settle and
 * Host.Frames, so each assertion reads the state those calls leave. Several tests write static
 * state, such as Time.timeScale, GamePhases.turnTimer or the private SettingsMenu.chosenRes, which
 * outlives a scene, so none of them relies on what an earlier test left behind.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>One test a job, run from the main menu as a player would.</summary>
public class JobTests
{
    /// <summary>
    /// Searches the whole hierarchy under the component, inactive objects included because of the
    /// true argument, and returns the first transform with exactly that name. First throws
    /// InvalidOperationException when nothing matches, so a missing child fails the test at this
    /// call.
    /// </summary>
    static GameObject Child(Component parent, string name)
    {
        return parent.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
    }

    [Fact]
    public void MainMenuLoadsTheChosenMapUnderTheGame()
    {
        Play.MainMenu();
        Assert.True(Play.Find<AudioSource>("MusicIntro").isPlaying);
        // The intro track must be playing at once and the loop track after the wait, so the switch
        // from one to the other happens within that wait.
        Play.Run("wait 70");
        Assert.True(Play.Find<AudioSource>("MusicLoop").isPlaying);
        Button start = Play.Find<Button>("StartGame");
        // Start stays disabled until a map is chosen. Pressing Play opens the map selection, and
        // pressing Map001 picks the map and enables Start.
        Assert.False(start.interactable);
        Play.Run("press Play", "press Map001");
        Assert.True(start.interactable);

        // Invoking onClick bypasses the pointer. One Engine.Step is enough for the loading bar to
        // show with progress above zero; Host.Settle then lets the load finish.
        start.onClick.Invoke();
        Engine.Step();
        Slider bar = Play.Find<Slider>("LoadingBar");
        Assert.True(bar.gameObject.activeSelf && bar.value > 0);
        Host.Settle();

        // The chosen prefab is instantiated as "Map001(Clone)" under the Game object, and the Game
        // component and both Player components end up enabled.
        GameObject game = GameObject.FindWithTag("Game"), board = GameObject.FindWithTag("Board");
        Assert.Equal("Map001(Clone)", board.name);
        Assert.Same(game.transform, board.transform.parent);
        Assert.True(game.GetComponent<Game>().enabled);
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        Assert.Equal(2, players.Length);
        Assert.All(players, p => Assert.True(p.GetComponent<Player>().enabled));
    }

    [Fact]
    public void MainMenuWindowsCreditsAndQuit()
    {
        Play.MainMenu();
        Play.Run("press Play");
        Assert.True(Play.Find<Transform>("MapSelection").gameObject.activeSelf);
        // Escape closes whichever window is open, here map selection and then settings, and
        // returns to BasePanel.
        Play.Run("key Escape 0.1");
        Assert.False(Play.Find<Transform>("MapSelection").gameObject.activeSelf);
        Assert.True(Play.Find<Transform>("BasePanel").gameObject.activeSelf);
        Play.Run("press Settings", "key Escape 0.1");
        Assert.False(Play.Find<SettingsMenu>("SettingsMenu").gameObject.activeSelf);

        // LoadMap is called with no map pressed in this test. It only logs the wrong-index
        // message, so no load is pending and no Game object exists afterwards.
        Play.Find<MainMenu>("MainMenu").LoadMap();
        Host.Settle();
        Assert.Contains("this button trys to open a wrong index", Play.Log.ToString());
        Assert.False(SceneManager.isLoading || GameObject.FindWithTag("Game"));

        Play.Run("press Credits", "wait 1");
        Assert.Contains("maybe later there can be some fun credits", Play.Log.ToString());
        Play.Run("press Quit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void MainMenuHookLoadsAMapPrefab()
    {
        Play.MainMenu();
        // The hook is added by hand in the menu scene and handed the prefab straight from
        // Resources. The async load of build index 1 must place that map under Game. Checking hook
        // == null instead of Assert.Null goes through UnityEngine.Object equality, which in Unity
        // reports a destroyed object as null, so the hook is gone with the menu scene.
        MainMenuHook hook = new GameObject("MainMenuHook").AddComponent<MainMenuHook>();
        hook.SetMap((GameObject)Resources.Load("Maps/Map001"));
        Engine.Step();
        SceneManager.LoadSceneAsync(1);
        Host.Settle();
        Assert.Same(GameObject.FindWithTag("Game").transform, GameObject.FindWithTag("Board").transform.parent);
        Assert.True(GameObject.FindWithTag("Game").GetComponent<Game>().enabled);
        Assert.True(hook == null);
    }

    [Fact]
    public void SettingsChangeScreenTimerCameraGammaAndSound()
    {
        // chosenRes is private and static, so it is written through reflection. Setting it to 999
        // before each menu load makes the settings menu choose its resolution anew. In both runs
        // the choice lands on 1600 x 900, whether the current resolution is 1366 x 768 or left as
        // it was.
        var chosenRes = typeof(SettingsMenu).GetField("chosenRes", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        Play.MainMenu();
        chosenRes.SetValue(null, 999);
        Screen.currentResolution = new Resolution { width = 1366, height = 768 };
        Play.Run("press Settings", "set FullScreen off");
        Assert.Equal((1600, false), (Screen.width, Screen.fullScreen));

        Play.MainMenu();
        chosenRes.SetValue(null, 999);
        Play.Run("press Settings");
        Dropdown resolutions = Play.Find<Dropdown>("Resolution");
        // The dropdown lists three resolutions as "width x height", in this order, with index 1
        // (1600 x 900) selected.
        Assert.Equal(new[] { "1280 x 720", "1600 x 900", "1920 x 1080" }, resolutions.options.Select(o => o.text));
        Assert.Equal(1, resolutions.value);
        Play.Run("set FullScreen off");
        Assert.Equal(1600, Screen.width);
        Assert.False(Screen.fullScreen);
        // Choosing index 2 and then switching full screen on sets the rendering width of
        // Display.main to 1920, not just the screen size.
        Play.Run("set Resolution 2", "set FullScreen on");
        Assert.Equal(1920, Display.main.renderingWidth);
        Assert.True(Screen.fullScreen);

        // The turn timer switch, its length and the camera pan are static fields of GamePhases, so
        // the menu writes them for games started later. The seconds label reads "45 seconds.".
        Play.Run("set TurnTimer off", "set TurnSeconds 45", "set CameraPan off");
        Assert.False(GamePhases.turnTimerEnabled);
        Assert.Equal(45f, GamePhases.turnTimer);
        Assert.Equal("45 seconds.", Play.Text("TurnSecondsText"));
        Assert.False(GamePhases.cameraPanOnTurnBegin);

        // Gamma 1 gives an ambient red of 0.8, to three decimals, and a directional light
        // intensity of 1.5. Music and ambience volumes land in the mixer as BGMVol and EnvVol.
        // Changing the SFX volume plays a sample.
        Play.Run("set Gamma 1", "set MusicVolume -20", "set SFXVolume -10", "set AmbienceVolume -5");
        Assert.Equal(0.8f, RenderSettings.ambientLight.r, 3);
        Assert.Equal(1.5f, Play.Find<Light>("Directional Light").intensity);
        Assert.True(Scenes.Mixer.GetFloat("BGMVol", out float music) && music == -20);
        Assert.True(Scenes.Mixer.GetFloat("EnvVol", out float ambience) && ambience == -5);
        Assert.True(Play.Find<AudioSource>("SfxSample").isPlaying);
    }

    [Fact]
    public void HiddenSettingRecoloursTheGame()
    {
        Play.Lords();
        // With both lords placed, Escape opens the pause menu, and its settings lead to
        // DoHiddenStuff. Afterwards the enemy lord at 7,2 has red and blue between 0.4 and 0.6,
        // and one more Escape goes back from settings to the pause menu.
        Play.Run("key Escape 0.1", "press OpenSettings", "press DoHiddenStuff");
        Color colour = Play.Tile(7, 2).unit.GetComponent<Renderer>().material.color;
        Assert.InRange(colour.r, 0.4f, 0.6f);
        Assert.InRange(colour.b, 0.4f, 0.6f);
        Play.Run("key Escape 0.1");
        Assert.Equal((false, true), (Play.Find<SettingsMenu>("SettingsMenu").gameObject.activeSelf, Play.Find<Transform>("PauseMenu").gameObject.activeSelf));
    }

    [Fact]
    public void GameStartsWithTutorialAndPlayerOnesLordSpawn()
    {
        Play.NewGame();
        // A new game starts paused at timeScale 0 while the tutorial is shown. Only player one's
        // board highlight is on, and only column 0 carries a movement-range effect; the last
        // column has none at all.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Play.Find<TutorialPanel>("TutorialPanel").gameObject.activeSelf);
        Assert.True(Play.Find<MeshRenderer>("BoardHighlightPlayer1").enabled);
        Assert.False(Play.Find<MeshRenderer>("BoardHighlightPlayer2").enabled);
        for (int y = 0; y < Scenes.MapHeight; y++)
        {
            Assert.True(Play.Tile(0, y).MovementRangeEffect.activeSelf);
            Assert.Null(Play.Tile(Scenes.MapWidth - 1, y).MovementRangeEffect);
        }
        // The end-phase button stays disabled until the lord is placed, and the HUD starts at "0
        // (+0)" gold, 0 tiles and 0 of 3 victory points.
        Assert.False(Play.Find<Button>("EndPhaseButton").interactable);
        Assert.Equal(("0 (+0)", "0", "0 / 3"), (Play.Text("Gold1"), Play.Text("Tiles1"), Play.Text("Victory1")));
    }

    [Fact]
    public void LordIsPlacedOnlyOnTheOwnSpawnAndClaimsTheTilesAround()
    {
        Play.NewGame();
        // Clicking 3,3, which is not player one's spawn, places nothing and the turn stays with
        // player one. Clicking 0,2 places a Chieftain under player one's side object.
        Play.Run("press CloseTutorial", "click 3 3");
        Assert.Null(Play.Tile(3, 3).unit);
        Assert.Equal(PlayerState.Player1, Play.Phases.currentPlayer);

        Play.Run("click 0 2");
        UnitClass lord = Play.Tile(0, 2).unit;
        Assert.Equal(UnitType.Chieftain, lord.type);
        Assert.Same(Play.Side(PlayerState.Player1).transform, lord.transform.parent);
        // The lord claims the in-bounds neighbours of 0,2, which are 0,1, 0,3, 1,1, 1,2 and 1,3,
        // compared as sorted "x,y" strings. The tile counter then reads 5, and the turn passes to
        // player two.
        Assert.Equal(new[] { "0,1", "0,3", "1,1", "1,2", "1,3" },
            GameObject.FindWithTag("Board").GetComponent<Board>().GetTilesOffPlayer(PlayerState.Player1).Select(t => t.coordinates[0] + "," + t.coordinates[1]).OrderBy(c => c));
        Assert.Equal(PlayerState.Player2, Play.Phases.currentPlayer);
        Assert.Equal("5", Play.Text("Tiles1"));
    }

    [Fact]
    public void PhasesRunInOrderByButtonHoldEndTurnAndTimer()
    {
        Play.Lords();
        Animator conquerIcon = GameObject.FindWithTag("PhaseIconConquer").GetComponent<Animator>();
        Assert.Equal(PhaseState.Chieftain, Play.Phases.currentPhase);
        // The end-phase button moves from Chieftain to Conquer, and two more presses reach Combat.
        // The Conquer icon's animator follows whether its phase is active, and the button blinks
        // once Combat is reached.
        Play.Run("press EndPhaseButton");
        Assert.Equal(PhaseState.Conquer, Play.Phases.currentPhase);
        Assert.True(conquerIcon.GetCurrentAnimatorStateInfo(0).IsName("PhaseActive"));
        Play.Run("press EndPhaseButton", "press EndPhaseButton");
        Assert.Equal(PhaseState.Combat, Play.Phases.currentPhase);
        Assert.True(conquerIcon.GetCurrentAnimatorStateInfo(0).IsName("PhaseInactive"));
        Assert.True(Play.Find<Animator>("EndPhaseButton").GetBool("blink"));
        // After the last Combat press and the SkipTurn key, player two holds the turn at the
        // Chieftain phase. End turn then gives it back to player one.
        Play.Run("press EndPhaseButton", "key SkipTurn 1.2");
        Assert.Equal((PlayerState.Player2, PhaseState.Chieftain), (Play.Phases.currentPlayer, Play.Phases.currentPhase));
        Assert.Equal(1f, Object.FindObjectOfType<CameraMovement>().X);

        Play.Run("press EndTurnButton");
        Assert.Equal(PlayerState.Player1, Play.Phases.currentPlayer);
        Assert.Equal(0f, Object.FindObjectOfType<CameraMovement>().X);
        // With a 2-second timer, the timer image is between 0.3 and 0.7 full after 1 second, about
        // half. The further 1.5 seconds run past 2, so player two's turn ends by itself and player
        // one has the turn again.
        GamePhases.turnTimer = 2f;
        Play.Run("press EndTurnButton", "wait 1");
        Assert.InRange(Play.Find<Image>("TurnTimer").fillAmount, 0.3f, 0.7f);
        Play.Run("wait 1.5");
        Assert.Equal(PlayerState.Player1, Play.Phases.currentPlayer);
    }

    [Fact]
    public void SelectedUnitWalksItsPathAndTurnsForOnePoint()
    {
        Play.Lords();
        UnitClass lord = Play.Tile(0, 2).unit;
        Play.Run("click 0 2");
        // A first click on the lord shows rotation effects on three tiles. Clicking it again and
        // hovering 2,2 draws a path that ends there with no curved piece at 1,2, and the cursor
        // switches to the CursorMove texture.
        Assert.Equal(3, Object.FindObjectsOfType<Tile>().Count(t => t.UnitRotationEffect && t.UnitRotationEffect.activeSelf));
        Play.Run("click 0 2", "hover 2 2");
        Assert.True(Play.Tile(2, 2).PathEnd.activeSelf && Play.Tile(1, 2).Pathcurved == null);
        Assert.Equal("CursorMove", Cursor.current.name);
        // Moving one tile to 1,2 sets the lord half a unit above that tile and leaves 1 of its 2
        // movement points. Clicking it again enters rotation mode, and turning it toward 1,1
        // (Down) spends the last point without moving it.
        Play.Run("click 1 2");
        Assert.Same(lord, Play.Tile(1, 2).unit);
        Assert.Null(Play.Tile(0, 2).unit);
        Assert.Equal(Play.Tile(1, 2).transform.position + Vector3.up * 0.5f, lord.transform.position);
        Assert.Equal(1, lord.GetMovRange());

        Play.Run("click 1 2");
        Assert.True(Play.Side(PlayerState.Player1).isRotationState);
        Assert.True(Play.Tile(1, 1).UnitRotationEffect.activeSelf);
        Play.Run("click 1 1");
        Assert.Equal(UnitRotation.Down, lord.GetCurrentRotation());
        Assert.Equal(0, lord.GetMovRange());
        Assert.Same(lord, Play.Tile(1, 2).unit);
    }

    [Fact]
    public void ConquerTakesOneTileNextToTheLord()
    {
        Play.Lords();
        // The click on 5,0 only logs that the tile is taken or out of range, and the phase stays
        // Conquer. The tile 2,2 is accepted: it becomes player one's and the phase moves on to
        // Hire1.
        Play.Run("click 1 2", "press EndPhaseButton", "click 5 0");
        Assert.Contains("tile is already captured or isnt in range", Play.Log.ToString());
        Assert.Equal((PhaseState.Conquer, PlayerState.None), (Play.Phases.currentPhase, Play.Tile(5, 0).team));
        Play.Run("click 2 2");
        Assert.Equal((PhaseState.Hire1, PlayerState.Player1), (Play.Phases.currentPhase, Play.Tile(2, 2).team));
    }

    [Fact]
    public void HiringPaysGoldAndPlacesTheBuffedUnit()
    {
        Play.Lords();
        // Conquering 2,1 leaves player one with 6 tiles and 7 gold, shown as "7 (+7)".
        Play.Run("click 1 1", "press EndPhaseButton", "click 2 1");
        Assert.Equal(PhaseState.Hire1, Play.Phases.currentPhase);
        Assert.Equal(("7 (+7)", "6"), (Play.Text("Gold1"), Play.Text("Tiles1")));
        // A unit spawned directly through UnitClass.SpawnAt leaves the gold at 7, so only buying
        // through the hire menu charges.
        UnitClass.SpawnAt(Play.Tile(1, 1), UnitType.Archer, new int[4], Play.Side(PlayerState.Player1));
        Assert.Equal(7, Play.Side(PlayerState.Player1).currency);

        // The click on 5,0 opens nothing for player one, and 1,2 opens UnitSelection.
        Play.Run("click 5 0", "click 1 2");
        Assert.True(Play.Find<Transform>("UnitSelection").gameObject.activeSelf);
        // Sword with one health raise and two lowerings gives 10 health at cost 4. Raising attack
        // with LeftControl held reaches 9 attack at cost 19, and the cost label turns red. Undoing
        // that and adding armour gives 3 armour at cost 7, exactly the gold held, so the purchase
        // leaves 0.
        Play.Run("press Sword", "press HealthUp", "press HealthDown", "press HealthDown");
        Assert.Equal(("10", "4"), (Play.Text("HealthAmount"), Play.Text("BuyCost")));
        Play.Run("press AttackUp LeftControl");
        Assert.Equal(("9", "19", Color.red), (Play.Text("AttackAmount"), Play.Text("BuyCost"), Play.Find<TMPro.TMP_Text>("BuyCost").color));
        Play.Run("press AttackDown LeftControl", "press ArmorUp");
        Assert.Equal(("3", "7"), (Play.Text("ArmorAmount"), Play.Text("BuyCost")));
        Play.Run("press Buy");
        Assert.True(Play.Find<AudioSource>("GoldSpend").isPlaying);

        // The bought swordsman keeps armour 3 and attack 4, is summon-sick, and the buff menu
        // closes after the purchase.
        UnitClass sword = Play.Tile(1, 2).unit;
        Assert.Equal((UnitType.Swordsman, 3, 4), (sword.type, sword.GetArmor(), sword.GetAttack()));
        Assert.True(sword.GetSummonSick());
        Assert.Equal(0, Play.Side(PlayerState.Player1).currency);
        Assert.False(Play.Find<Transform>("UnitBuffMenu").gameObject.activeSelf);

        // BackToUnits returns from the buff menu to the unit list, and ExitSpawnMenu closes that
        // list.
        Play.Run("click 1 3", "press Bow", "press BackToUnits");
        Assert.True(Play.Find<Transform>("UnitSelection").gameObject.activeSelf);
        Play.Run("press ExitSpawnMenu");
        Assert.False(Play.Find<Transform>("UnitSelection").gameObject.activeSelf);
    }

    [Fact]
    public void CombatWalksIntoRangeAttacksAndRemovesTheDead()
    {
        Play.Lords();
        // A player-one swordsman is placed at 2,2 and a player-two archer at 3,3, then the game
        // jumps to Combat.
        UnitClass sword = Play.Spawn(UnitType.Swordsman, PlayerState.Player1, 2, 2);
        UnitClass archer = Play.Spawn(UnitType.Archer, PlayerState.Player2, 3, 3);
        Play.To(PhaseState.Combat);
        // Attacking the archer first walks the swordsman into range at 2,3. The archer is left at
        // 2 health, and its DamageInfo label shows the 4 damage dealt.
        Play.Run("click 2 2", "click 3 3");
        Assert.Same(sword, Play.Tile(2, 3).unit);
        Assert.Equal(2, archer.GetHealth());
        Assert.Equal("4", Child(archer, "DamageInfo").GetComponent<TMPro.TextMeshPro>().text);

        // Two end-turn presses return the turn to player one. A second attack from 2,3 kills the
        // archer, clearing its tile and destroying its object.
        Play.Run("press EndTurnButton", "press EndTurnButton");
        Play.To(PhaseState.Combat);
        Play.Run("click 2 3", "click 3 3");
        Assert.Null(Play.Tile(3, 3).unit);
        Assert.True(archer == null);
    }

    [Fact]
    public void VictoryPointsWinTheGameAndTheWinScreenLeadsBack()
    {
        Play.Lords();
        Play.Spawn(UnitType.Swordsman, PlayerState.Player1, 3, 1);
        Play.Spawn(UnitType.Swordsman, PlayerState.Player2, 4, 3);
        // With one swordsman placed for each side, every pair of end-turn presses adds a point to
        // both counters, so round n reads "n / 3" and nobody has won yet.
        for (int round = 1; round <= 3; round++)
        {
            Play.Run("press EndTurnButton", "press EndTurnButton");
            Assert.Equal((round + " / 3", round + " / 3"), (Play.Text("Victory1"), Play.Text("Victory2")));
            Assert.False(Play.Find<WinScreen>("WinScreen").gameObject.activeSelf);
        }
        // A player-one archer at 3,3 before the fourth round lets player one win: the win screen
        // shows the PlayerOneWins sprite and plays its sound.
        Play.Spawn(UnitType.Archer, PlayerState.Player1, 3, 3);
        Play.Run("press EndTurnButton", "press EndTurnButton");
        WinScreen win = Play.Find<WinScreen>("WinScreen");
        Assert.True(win.gameObject.activeSelf);
        Assert.Equal("PlayerOneWins", win.winImage.sprite.name);
        Assert.True(win.GetComponent<AudioSource>().isPlaying);

        // BackToMainMenu loads the menu again, so a MainMenu object exists.
        Play.Run("press BackToMainMenu");
        Assert.True(Object.FindObjectOfType<MainMenu>());
    }

    [Fact]
    public void InfoPanelsShowHoveredAndRightClickedTiles()
    {
        Play.Lords();
        // Hovering the enemy lord fills the right panel. Its text gives the Chieftain 15 life, 2
        // armour, 5 damage, range 1 and movement 2.
        Play.Run("hover 7 2");
        Assert.StartsWith("Life: 15\nArmor: 2\nDamage: 5\nAttack Range: 1\nMovement: 2\nConquers", Play.Text("Panel2Unit"));
        Assert.Equal("ChieftainSprite", Play.Find<Image>("Panel2Image").sprite.name);
        // Right-clicking 1,1, player one's conquered gold mine, fills the left tile text and shows
        // the gold and flag sprites, while the unit text keeps its "Right-click Unit" prompt.
        // Right-clicking 2,2 resets the tile side to its prompt and hides both images.
        Play.Run("rclick 1 1");
        Assert.Equal("Gold mine: a unit here earns one more gold.\nConquered tile.\nOwned by: Player1 \n", Play.Text("Panel1TileText"));
        Assert.Equal(("GoldTileSprite", "PlayerOneFlagSprite"), (Play.Find<Image>("Panel1TileImage").sprite.name, Play.Find<Image>("Panel1FlagImage").sprite.name));
        Assert.Equal("Right-click Unit", Play.Text("Panel1Unit"));
        Play.Run("rclick 2 2");
        Assert.Equal(("Right-click Tile", false, false), (Play.Text("Panel1TileText"), Play.Find<Image>("Panel1TileImage").enabled, Play.Find<Image>("Panel1FlagImage").enabled));
        // The two toggle buttons hide the left and right unit panels.
        Play.Run("press ToggleLeftInfo");
        Assert.False(Play.Find<Transform>("Panel1Unit").gameObject.activeSelf);
        Play.Run("press ToggleRightInfo");
        Assert.False(Play.Find<Transform>("Panel2Unit").gameObject.activeSelf);
    }

    [Fact]
    public void EscapeMenuPausesAndTutorialTurnsPages()
    {
        Play.NewGame();
        GameObject[] pages = { Play.Find<Transform>("Page1").gameObject, Play.Find<Transform>("Page2").gameObject };
        // One NextPage then two PreviousPage presses go from page 1 to 2 and back to 1, showing
        // that paging stops at the first page.
        Play.Run("press NextPage");
        Assert.Equal((false, true), (pages[0].activeSelf, pages[1].activeSelf));
        Play.Run("press PreviousPage", "press PreviousPage");
        Assert.Equal((true, false), (pages[0].activeSelf, pages[1].activeSelf));
        // The first Escape closes the tutorial and restores timeScale to 1. Later presses open and
        // close the pause menu, switching timeScale between 0 and 1.
        Play.Run("key Escape 0.1");
        Assert.False(Play.Find<TutorialPanel>("TutorialPanel").gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);

        Play.Run("key Escape 0.1");
        Assert.True(Play.Find<Transform>("PauseMenu").gameObject.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Play.Run("key Escape 0.1");
        Assert.False(Play.Find<Transform>("PauseMenu").gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);

        // Placing both lords turns the tutorial to page 2 with the page index showing.
        Play.Run("click 0 2", "click 7 2");
        Assert.True(pages[1].activeSelf && Play.Find<Transform>("PageIndex").gameObject.activeSelf);
        // Leaving through the pause menu to the main menu must not leave the game paused:
        // timeScale is back at 1.
        Play.Run("press CloseTutorial", "key Escape 0.1", "press ToMainMenu");
        Assert.True(Object.FindObjectOfType<MainMenu>());
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void CameraMovesAndZoomsWithinItsCorners()
    {
        Play.Lords();
        CameraMovement camera = Object.FindObjectOfType<CameraMovement>();
        Assert.Equal((0f, 0.5f), (camera.X, camera.Height));
        // Scrolling, keyed movement and a wait move the camera to positive x and forward at height
        // 4. A drag then moves it back on both axes. Long key presses clamp it at
        // PosCameraTopRight, and scrolling the other way ends at PosCameraFar.
        Play.Run("key Mouse_ScrollWheel 0.1 1", "key Horizontal 0.5", "key Vertical 0.5", "wait 3");
        Vector3 keyed = camera.transform.position;
        Assert.True(keyed.x > 0 && keyed.z > -1 && keyed.y == 4);
        Play.Run("drag 1 1 0.2", "wait 3");
        Assert.True(camera.transform.position.x < keyed.x && camera.transform.position.z < keyed.z);
        Play.Run("key Horizontal 30", "key Vertical 30", "wait 3");
        Assert.Equal(camera.PosCameraTopRight, camera.transform.position);
        Play.Run("key Mouse_ScrollWheel 0.1 -1", "wait 3");
        Assert.Equal(camera.PosCameraFar, camera.transform.position);
    }

    [Fact]
    public void SoundsPlayForTilesPhasesAmbienceAndMusic()
    {
        Play.Lords();
        // Clicking the gold mine at 1,1 plays MineSelected1 on the tile sound, and a phase change
        // plays PhaseChange1. After six seconds the ambience clip is Crows.
        Play.Run("click 1 1");
        Assert.Equal("MineSelected1", Play.Find<AudioSource>("TileSound").clip.name);
        Play.Run("press EndPhaseButton");
        Assert.Equal("PhaseChange1", Play.Find<AudioSource>("PhaseSound").clip.name);
        Play.Run("wait 6");
        Assert.Equal("Crows", Play.Find<AudioSource>("Ambience").clip.name);

        AudioSource music = Play.Find<AudioSource>("Music");
        Assert.True(music.isPlaying);
        // Running the rest of the clip plus 0.5 seconds must wrap the music around. For a
        // 120-second clip at time 10, that is 110.5 seconds, after which the track plays again
        // under 1 second in.
        Host.Frames(music.clip.length - music.time + 0.5f);
        Assert.True(music.isPlaying && music.time < 1f);
    }

    [Fact]
    public void TileGeneratorBuildsTheGridOutsidePlayOnly()
    {
        Play.MainMenu();
        // The prefab is instantiated in the menu and built by Engine.Validate. The 8 by 5 board
        // gives 40 tiles named "Tile [x,y]" and tagged Tile at local height 0.2, with victory
        // tiles at 3,0 and 4,0, player one's spawn at 0,4 and player two's at 7,0.
        GameObject map = Object.Instantiate((GameObject)Resources.Load("Maps/Map001"));
        Engine.Validate(map);
        Tile[] tiles = map.GetComponentsInChildren<Tile>(true);
        Assert.Equal(40, tiles.Length);
        Assert.Equal((8, 5), (map.GetComponent<Board>().xSize, map.GetComponent<Board>().ySize));
        Tile tile = tiles.Single(t => t.name == "Tile [3,2]");
        Assert.Equal(("Tile", 0.2f), (tile.tag, tile.transform.localPosition.y));
        Assert.Equal(new[] { 3, 4 }, tiles.Where(t => t.IsVictoryTile && t.coordinates[1] == 0).Select(t => t.coordinates[0]));
        Assert.Equal(PlayerState.Player1, tiles.Single(t => t.name == "Tile [0,4]").spawnProp);
        Assert.Equal(PlayerState.Player2, tiles.Single(t => t.name == "Tile [7,0]").spawnProp);
        // Each tile's Grass clone sits another 0.2 up in the tile's local space.
        Assert.Equal(0.2f, tile.transform.Cast<Transform>().Single(c => c.name == "Grass(Clone)").localPosition.y);
        Object.DestroyImmediate(map);

        Play.Run("press Play", "press Map001", "press StartGame");
        GameObject board = GameObject.FindWithTag("Board");
        Tile played = Play.Tile(3, 2);
        // Sending OnValidate to the board during play must keep the existing tiles, so the same
        // Tile object comes back for 3,2.
        board.SendMessage("OnValidate");
        Assert.Same(played, Play.Tile(3, 2));
    }

    [Fact]
    public void UnitsWearTeamLooksAndTheirOverlayFacesTheCamera()
    {
        Play.Lords();
        UnitClass lord = Play.Tile(0, 2).unit, enemy = Play.Tile(7, 2).unit;
        Renderer renderer = lord.GetComponent<Renderer>();
        // Player one's lord uses the PlayerOneSelected material with the ChieftainRed texture and
        // a white colour. The enemy lord gets ChieftainBlue and Color.grey times 1.2.
        Assert.Equal(("PlayerOneSelected", "ChieftainRed"), (renderer.material.name, renderer.material.GetTexture("_MainTex").name));
        Assert.Equal("ChieftainBlue", enemy.GetComponent<Renderer>().material.GetTexture("_MainTex").name);
        Assert.Equal(Color.grey * 1.2f, enemy.GetComponent<Renderer>().material.color);
        Assert.Equal(Color.white, renderer.material.color);

        UnitsOverlay overlay = lord.GetComponentInChildren<UnitsOverlay>();
        // The lord's overlay shows defence, hides attack range and shows 15 health, and its
        // forward axis points at the main camera to within 0.01.
        Assert.True(Child(overlay, "DefenceStat").activeSelf);
        Assert.False(Child(overlay, "AtkRangeStat").activeSelf);
        Assert.Equal("15", Child(overlay, "HealthStat").GetComponentInChildren<TMPro.TextMeshPro>().text);
        Vector3 toCamera = (GameObject.FindWithTag("MainCamera").transform.position - overlay.transform.position).normalized;
        Assert.True(Vector3.Distance(toCamera, overlay.transform.forward) < 0.01f);

        // An archer's overlay shows the attack range stat with the value 2.
        UnitsOverlay archer = Play.Spawn(UnitType.Archer, PlayerState.Player1, 1, 1).GetComponentInChildren<UnitsOverlay>();
        Assert.True(Child(archer, "AtkRangeStat").activeSelf);
        Assert.Equal("2", Child(archer, "AtkRangeStat").GetComponentInChildren<TMPro.TextMeshPro>().text);
    }

    [Fact]
    public void TileEffectsTurnAtRandomAndOneShotsRemoveThemselves()
    {
        Play.Lords();
        // The grass clone on 2,2 keeps identity rotation and unit scale, and its Stone child is
        // not turned. Blades gets a random turn and an equal x and z scale between 0.8 and 1.2.
        Transform grass = Child(Play.Tile(2, 2), "Grass(Clone)").transform;
        Assert.Equal((Quaternion.identity, Vector3.one), (grass.rotation, grass.localScale));
        Assert.Equal(Quaternion.identity, Child(grass, "Stone").transform.localRotation);
        Transform blades = Child(grass, "Blades").transform;
        Assert.NotEqual(Quaternion.identity, blades.localRotation);
        Assert.InRange(blades.localScale.x, 0.8f, 1.2f);
        Assert.Equal(blades.localScale.x, blades.localScale.z);
        // On a copy, rotate and scale are switched off before its first frame runs, so the
        // rotation and scale set by hand survive.
        AutoRotator placed = Object.Instantiate(grass.gameObject).GetComponent<AutoRotator>();
        placed.rotate = placed.scale = false;
        placed.transform.rotation = Quaternion.Euler(0, 90, 0);
        placed.transform.localScale = new Vector3(2, 2, 2);
        Play.Run("wait 0.1");
        Assert.Equal((Quaternion.Euler(0, 90, 0), new Vector3(2, 2, 2)), (placed.transform.rotation, placed.transform.localScale));

        // Two end-phase presses leave a CurrencyGain effect on 0,1, and 1.5 seconds later it has
        // removed itself.
        Play.Run("press EndPhaseButton", "press EndPhaseButton");
        Assert.NotNull(Child(Play.Tile(0, 1), "CurrencyGain(Clone)"));
        Play.Run("wait 1.5");
        Assert.DoesNotContain(Play.Tile(0, 1).GetComponentsInChildren<Transform>(true), t => t.name == "CurrencyGain(Clone)");
    }

    [Fact]
    public void MenuProjectileAndWheelAnswerTheKeys()
    {
        Play.MainMenu();
        GameObject projectile = Play.Find<Transform>("Projectile").gameObject;
        // Space fires the menu projectile, and it is hidden again within 2.5 seconds.
        Play.Run("key Space 0.1");
        Assert.True(projectile.activeSelf);
        Play.Run("wait 2.5");
        Assert.False(projectile.activeSelf);

        Rigidbody wheel = Play.Find<Rigidbody>("Wheel");
        // Holding UpArrow for 1 brings the wheel's angular velocity x to -50, to one decimal, and
        // sets _MotionAmount to 0.25. DownArrow for 4 reaches 100.
        Play.Run("key UpArrow 1");
        Assert.Equal(-50f, wheel.angularVelocity.x, 1);
        Assert.Equal(0.25f, wheel.GetComponent<Renderer>().material.GetFloat(Shader.PropertyToID("_MotionAmount")));
        Play.Run("key DownArrow 4");
        Assert.Equal(100f, wheel.angularVelocity.x, 1);
    }

    /// <summary>
    /// Parent for the knob in the next test: the test checks that ButtonPressed receives "Knob"
    /// after the knob is clicked.
    /// </summary>
    class Receiver : MonoBehaviour
    {
        public string pressed;
        void ButtonPressed(string name) { pressed = name; }
    }

    [Fact]
    public void SmallScriptsLabelReparentAndPassClicksUp()
    {
        Play.MainMenu();
        Receiver panel = new GameObject("Panel").AddComponent<Receiver>();
        var knob = new GameObject("Knob");
        knob.transform.SetParent(panel.transform);
        knob.AddComponent<Collider>();
        knob.AddComponent<button>();
        // With the host pointer on the knob, one frame with mouse button 0 down, followed by
        // release, makes the button component pass its object's name up to the parent.
        Input.pointerObject = knob;
        Play.Run("wait 0.1");
        Input.SetMouseButton(0, true);
        Engine.Step();
        Input.SetMouseButton(0, false);
        Assert.Equal("Knob", panel.pressed);

        // Loading build index 1 synchronously puts both players under Game after one step. The
        // AttackMode toggle then relabels its text ON and OFF.
        SceneManager.LoadScene(1);
        Engine.Step();
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        Assert.Equal(2, players.Length);
        Assert.All(players, p => Assert.Same(GameObject.FindWithTag("Game").transform, p.transform.parent));
        Play.Run("set AttackMode on");
        Assert.Equal("Attack Mode is ON", Play.Text("AttackModeText"));
        Play.Run("set AttackMode off");
        Assert.Equal("Attack Mode is OFF", Play.Text("AttackModeText"));
    }

    [Fact]
    public void MaterialFactoryKeepsOneMaterialPerShader()
    {
        Play.MainMenu();
        // A shader named "Hidden/Post FX/Blit" is registered first. Get names each material
        // "PostFX - " plus the last part of the shader path, so "Hidden/Post FX/Blit" gives
        // "PostFX - Blit". It returns the same material for the same shader and throws
        // ArgumentException for an unknown one.
        new Shader("Hidden/Post FX/Blit");
        var factory = new UnityEngine.PostProcessing.MaterialFactory();
        Material blit = factory.Get("Hidden/Post FX/Blit");
        Assert.Equal("PostFX - Blit", blit.name);
        Assert.Same(blit, factory.Get("Hidden/Post FX/Blit"));
        Assert.Equal("PostFX - Standard", factory.Get("Standard").name);
        Assert.Throws<System.ArgumentException>(() => factory.Get("Hidden/Missing"));
        // Dispose destroys the cached materials, so after a step the blit material compares equal
        // to null.
        factory.Dispose();
        Engine.Step();
        Assert.True(blit == null);
    }
}
