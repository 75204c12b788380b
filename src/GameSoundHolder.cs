/*
 * Stores audio clips grouped by game event and hands out a random clip from any group through
 * GetRandomOf; GamePhases, for example, uses it for the TurnChange, GoldGain and PhaseChange
 * groups. The component also drives two players of its own. Start turns off looping on both
 * players so that each one stops after a single clip. Update then uses that idle state to start a
 * new random environment event after a cooldown, and a new random soundtrack once the previous one
 * ends.
 */
using UnityEngine;

public class GameSoundHolder : MonoBehaviour
{

  [Header("Unit attacks")]
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] SwordAtkSound;
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] BowAtkSound;
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] AxeAtkSound;
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] SpearAtkSound;

  [Header("Unit Actions")]
  public AudioClip[] Footsteps;
  public AudioClip[] FootstepsWolf;
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] BlockSound;          // Block sound
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] GetHitSwordSound;    // Sword Hit
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] GetFlankedSwordSound;// Get Flanked
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] GetHitBowSound;
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] GetFlankedBowSound;// Get Flanked
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] SummSickSound;// Summoning sickness
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] RecovFromSumSick;

  [Header("Unit Vocals (summon & klick)")]
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] SummonVocalChieftain;
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] SummonVocalSwordsman;
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] SummonVocalArcher;
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] SummonVocalRider;
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] MoveVocalWarchief;
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] MoveVocalSwordsman;
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] MoveVocalArcher;
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] MoveVocalRider;
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] SelectVocalWarchief;
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] SelectVocalSwordsman;
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] SelectVocalArcher;
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] SelectVocalRider;
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] AttackVocalWarchief;
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] AttackVocalSwordsman;
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] AttackVocalArcher;
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] AttackVocalRider;
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] DeathVocalWarchief;
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] DeathVocalSwordsman;
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] DeathVocalArcher;
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] DeathVocalRider;
  [Space]
  public AudioClip[] UnitHitsGround;
  
  [Tooltip("You wanted sounds for everything :3")]
  [Header("Environment")]
  public AudioClip[] CampFireLoop;
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] RandomEnviEvents;//EnvironmentSoundEvents
  
  [Header("Background Musik")]
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] Soundtracks;//BackgroundMusik

  [Tooltip("You wanted sounds for everything :3")]
  [Header("Misc")]
  public AudioClip[] ArrowFlySound;
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] ArrowHitSound;
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] InvalidAction;
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] GoldGain;    // Money Gain
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] GoldSpend;   // Money Spend
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] TurnChange;//TurnOver
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] PhaseChange;
                                      //HoverOver
  [Tooltip("You wanted sounds for everything :3")]
  [Header("Misc")]
  public AudioClip[] TileHover; // Tile Perma Hover
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] TileSelected;    // Tile Select/Movetriggered
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] MineSelected; // Tile Select
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] HighGroundSelected; // Tile Select
  [Tooltip("You wanted sounds for everything :3")]
  public AudioClip[] BlockedSelected; // Trying to move Select

  [Tooltip("You wanted sounds for everything :3")]
  [Header("Debug")]
  public AudioClip[] FAILSound;


  /// <summary>
  /// Both players must be assigned in the Inspector, because Start and every Update call use them
  /// directly.
  /// </summary>
  [Header("Soundplayers")]
  public AudioSource EnviSoundPlayer;
  public AudioSource BGMPlayer;
  /// <summary>
  /// Seconds counted toward the next environment sound. It is reduced by the cooldown rather than
  /// reset to zero.
  /// </summary>
  private float EnvironmentTimer;
  /// <summary>
  /// Minimum gap in seconds between environment sounds, counted from when the previous slot was
  /// used.
  /// </summary>
  public float EnvSoundCooldown = 5;

  void Start()
  {
    // With looping on, isPlaying would stay true, and Update would never pick another event or
    // track.
    EnviSoundPlayer.loop = false;
    BGMPlayer.loop = false;
  }
  /// <summary>
  /// Picks one clip from the array with equal odds. An empty array falls back to a random FAILSound
  /// clip, or to null with a logged warning if FAILSound is also empty. Callers must therefore
  /// handle a null clip. Passing a null array throws on Length.
  /// </summary>
  public AudioClip GetRandomOf(AudioClip[] selection)
  {
    if (selection.Length == 0)
    {
      if (FAILSound.Length > 0)
        return GetRandomOf(FAILSound);
      else
        Debug.LogWarning("there was no sound found for: "+selection);
      return null;
    }
    
    // The int overload of Random.Range excludes the upper bound. A length of 3 therefore yields
    // index 0, 1 or 2.
    return selection[Random.Range(0, selection.Length)];
  }

  private void Update()
  {
    EnvironmentTimer += Time.deltaTime;
    if (EnvironmentTimer > EnvSoundCooldown)
    {
      // While the player is still busy, the timer keeps growing, so the next sound starts on the
      // first frame the player is idle.
      if (!EnviSoundPlayer.isPlaying)
      {
        PlayRandomEnviroSound();
        // Any overshoot is carried over. With a timer of 5.3 and a cooldown of 5, 0.3 remains.
        // After a long wait, say 12, the remaining 7 still exceeds 5, so another sound follows as
        // soon as this one ends.
        EnvironmentTimer -= EnvSoundCooldown;
      }
    }

    // This is checked every frame, so a new track begins on the frame after the previous one
    // stops.
    if(!BGMPlayer.isPlaying)
    {
      UpdateBackgroundMusik();
    }
  }
  private void PlayRandomEnviroSound()
  {
    // With no events configured, the clip already on the player, if any, is replayed.
    if (RandomEnviEvents.Length > 0)
    {
      EnviSoundPlayer.clip = GetRandomOf(RandomEnviEvents);
    }
    // Guards against the null that GetRandomOf returns when no fallback clip exists.
    if (EnviSoundPlayer.clip != null)
    {
      EnviSoundPlayer.Play();
    }
  }

  private void UpdateBackgroundMusik()
  {
    BGMPlayer.clip = GetRandomOf(Soundtracks);
    BGMPlayer.Play();
  }



}
