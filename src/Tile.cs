/*
 * A board cell that holds its terrain, owner, coordinates and occupying unit. It passes Unity
 * mouse events up the hierarchy by name with SendMessageUpwards, so parent components handle
 * hovering, clicks and effects. Hover and click forwarding is skipped while the pointer is over
 * something the EventSystem raycasts hit. A mouse press also plays a terrain sound and, for a unit
 * of the current player, a voice line.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Tile : MonoBehaviour
{
    //HoverEffect is for instantiating just don't ask
    public TilePropertys tileProp;

    /// <summary>
    /// The team allowed to place its chieftain here; defaults to None.
    /// </summary>
    public PlayerState spawnProp = PlayerState.None;

    [Space]
    public PlayerState team;
    public bool IsVictoryTile;

    [Space]
    public int[] coordinates;
    public UnitClass unit;
    /// <summary>
    /// A tile counts as captured when its owner is anything other than None.
    /// </summary>
    public bool IsCaptured { get { if (team != PlayerState.None) { return true; } else return false; } }
    /// <summary>
    /// Blocked terrain counts as occupied even without a unit.
    /// </summary>
    public bool IsOccupied { get { if (unit != null || tileProp==TilePropertys.Blocked) { return true; } else return false; } }

    [Space,HideInInspector]
    public GameObject HoverEffect;
    [HideInInspector] public GameObject ClickEffect;
    [HideInInspector] public GameObject ClickedUnitEffect;
    [HideInInspector] public GameObject MovementRangeEffect;
    [HideInInspector] public GameObject UnitRotationEffect;
    [HideInInspector] public GameObject PossibleAttackEffect;

    [HideInInspector] public GameObject PathStart;
    [HideInInspector] public GameObject PathEnd;
    [HideInInspector] public GameObject PathStraight;
    [HideInInspector] public GameObject Pathcurved;


    /// <summary>
    /// Static, so all tiles share one source and holder, reassigned by each tile's Start.
    /// </summary>
    private static AudioSource TileSoundPlayer;
    private static GameSoundHolder SoundBox;

    public enum PathType { start, end, straight, corner};

    private void Start()
    {
        SoundBox = GetComponentInParent<GameSoundHolder>();
        TileSoundPlayer = GetComponentInParent<Game>().TileSoundPlayer;
    }

    #region UserInput
    //@ this functions are "called" by unity:
    private void OnMouseEnter()
    {
        // Passes the tile to parent handlers by method name; DontRequireReceiver lets the message
        // go unhandled without an error.
        if (!HasClickedUIFirst())
        {
            SendMessageUpwards("SendHoverToPlayer", this, SendMessageOptions.DontRequireReceiver);
            SendMessageUpwards("SetHoverEffect", this, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void OnMouseExit()
    {
        // Exit is forwarded even over UI, so hover effects are always removed.
        SendMessageUpwards("SendExitHoverToPlayer", this, SendMessageOptions.DontRequireReceiver);
        SendMessageUpwards("DeleteHoverEffect", this, SendMessageOptions.DontRequireReceiver);
    }

    private void OnMouseUpAsButton()
    {
        // Unity calls OnMouseUpAsButton only when the press and release happen on the same
        // collider, so releasing after dragging away from the tile is not a click.
        if (!HasClickedUIFirst())
        {
            SendMessageUpwards("SendTileToPlayer", this, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void OnMouseUp()
    {
       
        // Click effects are cleared on every release, including releases over UI.
        SendMessageUpwards("DeleteAllClickEffects", SendMessageOptions.DontRequireReceiver);
    }
    #endregion

    /// <summary>
    /// Needs at least two coordinates. For example, (3,5) gives 3 + 5000 = 5003; values are
    /// distinct as long as x stays within 0..999.
    /// </summary>
    public override int GetHashCode()
    {
        //coordinates make unique hash
        return coordinates[0] + 1000 * coordinates[1];
    }

    /// <summary>
    /// Picks a random clip for the terrain and, if the tile holds a unit of the current player, a
    /// voice line for its type, then plays them. Sounds play even over UI; only the click effect is
    /// suppressed there.
    /// </summary>
    private void OnMouseDown()
    {
        switch (this.tileProp)
        {
            case TilePropertys.Mine:
                TileSoundPlayer.clip = SoundBox.GetRandomOf(SoundBox.MineSelected);
                break;
            case TilePropertys.Blocked:
                TileSoundPlayer.clip = SoundBox.GetRandomOf(SoundBox.BlockedSelected);
                break;
            case TilePropertys.HighGround:
                TileSoundPlayer.clip = SoundBox.GetRandomOf(SoundBox.HighGroundSelected);
                
                break;
            case TilePropertys.None:
                TileSoundPlayer.clip = SoundBox.GetRandomOf(SoundBox.TileSelected);
                break;
            default:
                Debug.LogWarning("dafug did you do wrong now?");
                break;
        }

        
        if (unit!=null&&unit.owner==GetComponentInParent<GamePhases>().currentPlayer)
        {
            switch (unit.type)
            {
                case UnitType.Swordsman:
                    unit.VocalsSoundPlayer.clip = SoundBox.GetRandomOf(SoundBox.SelectVocalSwordsman);
                    break;
                case UnitType.Archer:
                    unit.VocalsSoundPlayer.clip = SoundBox.GetRandomOf(SoundBox.SelectVocalArcher);
                    break;
                case UnitType.Rider:
                    unit.VocalsSoundPlayer.clip = SoundBox.GetRandomOf(SoundBox.SelectVocalRider);
                    break;
                case UnitType.Chieftain:
                    unit.VocalsSoundPlayer.clip = SoundBox.GetRandomOf(SoundBox.SelectVocalWarchief);
                    break;
                default:
                    Debug.LogWarning("dafug did you do wrong now?");
                    break;
            }
            unit.VocalsSoundPlayer.Play();
        }
        
        TileSoundPlayer.Play();

        //@ this unity-function: removes jank in clickeffects after dragging camera (again...)
        if (!HasClickedUIFirst())
        {
            SendMessageUpwards("SetClickEffect", this, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Resets the owner to None and keeps the passed array itself as the coordinates.
    /// </summary>
    public void SetMeUp(int[] coordinates)
    {
        team = PlayerState.None;
        this.coordinates = coordinates;
    }

    //@ this unity-function: removes jank in clickeffects after dragging camera (again...)
    private bool HasClickedUIFirst()
    {
        // Raycasts every EventSystem raycaster at the mouse position; any hit means the pointer is
        // over something that takes the input first.
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);
        return results.Count > 0;
    }
}
