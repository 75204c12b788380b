using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives one player's turn through the five phases in enum order: Chieftain, Conquer, Hire1,
/// Combat, Hire2. After Hire2 the turn passes to the other player and starts again at Chieftain.
/// </summary>
public class GamePhases : MonoBehaviour
{
  /// <summary>
  /// These statics are shared by every instance and are not reset when a scene reloads, so a value
  /// set once carries over into later games.
  /// </summary>
  public static bool turnTimerEnabled = true;
  public static bool cameraPanOnTurnBegin = true;
  /// <summary>
  /// Turn length in seconds. It divides the per-frame progress in TurnTimer, so a value of zero or
  /// less ends the turn at once.
  /// </summary>
  public static float turnTimer = 120f;
  [SerializeField]
  Image turnTimerImage;

  //Enum de estados del juego
  public PhaseState currentPhase;
  public PlayerState currentPlayer;
  [HideInInspector]
  public bool FirstRound = true;

  [Space]
  //Referencia a cosas importantes del juego dentro de Gameplay.Scene
  Board board;
  BoardHighlight boardHighlighting;

  [SerializeField]
  TutorialPanel TutorialPanel;
  [SerializeField]
  bool tutorialEnabled = true;
  public AudioSource PhaseChangePlayer;
  static GameSoundHolder SoundBox;

  //Variables para animacion
  GameObject endPhaseButton; //Para obtener el background
  Animator[] phaseIconAnimators; //Para obtener el componente animator de los iconos en fases
  

  public void InitGamePhase(Board p_board, BoardHighlight p_highlight)
  {
    // Encuentro el tablero de la escena
    board = p_board;
    boardHighlighting = p_highlight;

    if (tutorialEnabled)
    {
      TutorialPanel.OpenPanel();
    }
    SoundBox = this.GetComponent<GameSoundHolder>();

    // Slot order must match the PhaseState order, because ProcessOnPhaseStep indexes this array by
    // phase.
    phaseIconAnimators = new Animator[5]; //5 fases

      //Aqui me encuentro el primer jugador
    boardHighlighting.HighlightPlayerSide(GetCurrentPlayer().team);

    // FindWithTag returns null for a missing tag, and that surfaces here as an exception rethrown
    // with a clearer message.
    try
    {
      endPhaseButton = GameObject.FindWithTag("EndPhaseButton");
      endPhaseButton.GetComponent<Button>().interactable = false;
    }
    catch (System.Exception)
    {
      throw new System.Exception("EndPhaseButton not found.");
    }

    try
    {
      phaseIconAnimators[0] = GameObject.FindWithTag("PhaseIconChief").GetComponent<Animator>();
      phaseIconAnimators[1] = GameObject.FindWithTag("PhaseIconConquer").GetComponent<Animator>();
      phaseIconAnimators[2] = GameObject.FindWithTag("PhaseIconHireI").GetComponent<Animator>();
      phaseIconAnimators[3] = GameObject.FindWithTag("PhaseIconCombat").GetComponent<Animator>();
      phaseIconAnimators[4] = GameObject.FindWithTag("PhaseIconHireII").GetComponent<Animator>();
    }
    catch (System.Exception)
    {
      throw new System.Exception("Object with PhaseIcon tag missing");
    }
  }

  public void ProcessOnPhaseStep()
  {
    switch (currentPhase)
    {
      case PhaseState.Chieftain:
        //Pan la camara
        if (GetCurrentPlayer().team == PlayerState.Player1 && cameraPanOnTurnBegin)
        {
          // Targets 0 and 1 are the two sides of the board. When the lord is missing, the pan to
          // 0.5 below overrides this one.
          FindObjectOfType<Camera>().GetComponent<CameraMovement>().PanToPosition(0, 0.5f, 0.5f);
        }
        else if (cameraPanOnTurnBegin)
        {
          FindObjectOfType<Camera>().GetComponent<CameraMovement>().PanToPosition(1, 0.5f, 0.5f);
        }

        boardHighlighting.HighlightPlayerSide(GetCurrentPlayer().team);
        // Runs before the null check, so SelectUnit can receive null while the lord is not yet on
        // the board.
        GetCurrentPlayer().SelectUnit(GetCurrentPlayer().GetLord());
        // Stops the previous player's timer before a new one may start, so only one TurnTimer
        // ever runs.
        StopAllCoroutines();

        // With no lord on the board, the button stays disabled and no timer starts. The phase
        // waits for the lord to be spawned.
        if (GetCurrentPlayer().GetLord() == null)
        {   //Si el Warchief no esta en el tablero que se pase de la primera fase directamente
          FindObjectOfType<Camera>().GetComponent<CameraMovement>().PanToPosition(0.5f, 0.5f, 1);
          board.GetComponent<BoardHighlight>().ShowLordSpawn(currentPlayer);
        }
        else
        {
          endPhaseButton.GetComponent<Button>().interactable = true;
          phaseIconAnimators[0].Play("PhaseActive");
          boardHighlighting.HighlightTiles(board.GetReachableTiles(GetCurrentPlayer().GetLord()), false);
          PhaseChangePlayer.clip = SoundBox.GetRandomOf(SoundBox.TurnChange);
          PhaseChangePlayer.Play();
          if (tutorialEnabled)
          {
            TutorialPanel.OpenAtPage(1);
          }
          tutorialEnabled = false;
          if (turnTimerEnabled)
            StartCoroutine(TurnTimer());
        }
        break;
      case PhaseState.Conquer:
        phaseIconAnimators[1].Play("PhaseActive");
        var capturables = board.GetCapturableTiles(GetCurrentPlayer());
        GetCurrentPlayer().DeselectAllUnits();

        if (capturables.Count > 0)
        {
          boardHighlighting.HighlightTiles(capturables, false);

        }
        else
        {//si no hay tiles capturables prendemos la luz del endphasebutton
          EndPhaseButtonBlink();
        }
        break;
      case PhaseState.Hire1:
        phaseIconAnimators[2].Play("PhaseActive");
        PhaseChangePlayer.clip = SoundBox.GetRandomOf(SoundBox.GoldGain);
        PhaseChangePlayer.Play();
        var captured = board.GetCapturedTiles(currentPlayer);
        // Gold is one per captured tile plus one per own unit standing on a Mine. For
        // example, 3 tiles and 1 unit on a mine give 4.
        int GoldAmount = captured.Count;
        foreach (UnitClass unit in GetCurrentPlayer().GetMyUnits())
        {


          if (board.GetTileOfUnit(unit).tileProp == TilePropertys.Mine)
            GoldAmount++;
        }
        GetCurrentPlayer().currency += GoldAmount;
        GetCurrentPlayer().currencyGain = GoldAmount;
        GetCurrentPlayer().updateCurrencyUI();
        GetCurrentPlayer().updateTilesUI(captured.Count);

        boardHighlighting.HighlightCapturedTiles(captured);

        // Below the basic unit price nothing can be hired, so the hire highlights are cleared.
        if (GetCurrentPlayer().currency < UnitClass.basicCosts)
        {
          boardHighlighting.DeleteAllHighlightEffects();
        }


        boardHighlighting.SetCurrencyGainEffect(currentPlayer);
        CheckPhaseGold();

        break;
      case PhaseState.Combat:
        phaseIconAnimators[3].Play("PhaseActive");
        boardHighlighting.DeleteAllHighlightEffects();
        if (!GetCurrentPlayer().HasUnitActionsLeft())
        {//si no hay mas unidades que pueden actuar que el endphasebutton se prenda
          EndPhaseButtonBlink();
        }
        break;
      case PhaseState.Hire2:
        phaseIconAnimators[4].Play("PhaseActive");
        PhaseChangePlayer.clip = SoundBox.GetRandomOf(SoundBox.GoldGain);
        PhaseChangePlayer.Play();
        var captured2 = board.GetCapturedTiles(currentPlayer);
        // Hire2 pays no gold; it only re-checks whether the player can afford a unit.
        CheckPhaseGold();

        GetCurrentPlayer().DeselectAllUnits();
        boardHighlighting.HighlightCapturedTiles(captured2);

        if (GetCurrentPlayer().currency < UnitClass.basicCosts)
        {
          boardHighlighting.DeleteAllHighlightEffects();
        }

        break;
      default:
        break;
    }
    foreach (var item in GetComponentsInChildren<Player>())
    {
      item.UpdateUnitColour();
    }
  }

  public Player GetCurrentPlayer()
  {
    foreach (Player player in GetComponentsInChildren<Player>())
    {
      if (player.team == currentPlayer)
      {
        return player;
      }
    }

    print("does not have the right number set in the index");
    // Returns null when no child Player matches currentPlayer. Callers dereference the result
    // without checking.
    return null;
  }

  public void EndCurrentPhase()
  {
    endPhaseButton.GetComponent<Animator>().SetBool("blink", false);

    if (FindObjectOfType<UnitSpawnMenu>())
    {
      FindObjectOfType<UnitSpawnMenu>().Hide();
    }  
    // The phase cannot end while any unit is still moving. The call returns early, after the spawn
    // menu is hidden and the blink is cleared.
    foreach (UnitClass item in GetComponentsInChildren<UnitClass>())
    {
      if (item.isMoving)
      {
        return;
      }
    }

    ResetPhaseIcons();

    if (currentPhase == PhaseState.Hire2)
    {
      boardHighlighting.RefreshHighlighting();
      EndCurrentTurn();
    }
    else
    {
      PhaseChangePlayer.clip = SoundBox.GetRandomOf(SoundBox.PhaseChange);
      PhaseChangePlayer.Play();
      boardHighlighting.RefreshHighlighting();
      // Relies on the PhaseState values being consecutive. Hire2 never reaches this line because
      // it is handled above.
      currentPhase += 1;
      ProcessOnPhaseStep();
    }
  }

  public void EndCurrentTurn()
  {
    UnitClass.ResetUnitsPath();

    //Aqui se reinician algunas cosas
    UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
    endPhaseButton.GetComponent<Animator>().SetBool("blink", false);

    if (FindObjectOfType<UnitSpawnMenu>())
    {
      FindObjectOfType<UnitSpawnMenu>().Hide();
    }
    boardHighlighting.RefreshHighlighting();

    //Antes de cambiar el jugador, primero se actualiza el boton
    if (currentPlayer == PlayerState.Player2)
    {
      //Aqui va un reset del currentplayer
      currentPlayer = PlayerState.Player1;
      FirstRound = false;
      foreach (Player players in GetComponentsInChildren<Player>())
      {
        players.UpdateConquerUI();
      }
      // The win check runs once, after both players' points for the round are added.
      GetComponent<Game>().CheckForWinners();
    }
    else
    {
      currentPlayer += 1;
    }

    foreach (Player player in GetComponentsInChildren<Player>())
    {
      player.UpdateUnitColour();
      player.ResetUnitsUsed();
      player.ResetCursor();
    }

    //Por ahora reseteo el turno de los DOS Players, dado que no interviene esto con nada
    foreach (UnitClass item in GetComponentsInChildren<UnitClass>())
    {
      item.ResetMovementPoints();
      item.hasAttacked = false;
      item.ResetSummonSick();
      item.ResetCharge();
      item.UpdateMyStatoverlay();
    }

    ResetPhaseIcons();

    currentPhase = PhaseState.Chieftain;

    ProcessOnPhaseStep();
  }

  private IEnumerator TurnTimer()
  {
    float normalizedTime = 0.0f;
    // The fill goes from 0 to 1 over turnTimer seconds. With 120 seconds at 60 fps, each frame
    // adds about 0.00014.
    while (normalizedTime <= 1f)
    {
      turnTimerImage.fillAmount = normalizedTime;
      normalizedTime += Time.deltaTime / turnTimer;
      yield return null;
    }
    // The turn ends here even if the player is mid-phase. Calling EndCurrentTurn restarts this
    // coroutine through the Chieftain step.
    EndCurrentTurn();
    yield return null;
  }

  public void CheckPhaseGold()
  {
    //Si el jugador no tienen suficiente plata que no pueda contratar unidades, para desactivar el boton
    if (!GetCurrentPlayer().CanAffordUnit())
    {
      EndPhaseButtonBlink();
    }
  }

  public void EndPhaseButtonBlink()
  {
    endPhaseButton.GetComponent<Animator>().SetBool("blink", true);
  }

  private void ResetPhaseIcons()
  {
    foreach (Animator animator in phaseIconAnimators)
    {
      // Only animators currently in an active state are sent back, so inactive icons do not
      // restart their animation.
      if (animator.GetCurrentAnimatorStateInfo(0).IsName("IsActive") || animator.GetCurrentAnimatorStateInfo(0).IsName("PhaseActive"))
      {
        animator.Play("PhaseInactive");
      }
    }
  }
}
