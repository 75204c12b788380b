/*
 * Builds a tile board in the editor: when an Inspector value changes outside play mode and
 * isActive is set, it destroys every child Tile and instantiates a fresh xRange by zRange grid.
 * Each tile gets a grid coordinate, a victory flag from the conquer zone columns, a spawn side on
 * the outer columns, and an Effects prefab as a child. The grid size is also written to the Board
 * on this object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TileGenerator : MonoBehaviour
{
    [SerializeField] private Tile tilePrefab;
    [SerializeField, Space] private float xOffset;
    [SerializeField] private float zOffset;
    [SerializeField] private bool isActive;

    public GameObject[] Effects;
    [Tooltip("the start and end point of the conqerableField"), SerializeField] private int ConquerZoneStart;
    [Tooltip("the start and end point of the conqerableField"), SerializeField] private int ConquerZoneEnd;
    [SerializeField, Range(1, 20)] private int xRange = 2;
    [SerializeField, Range(1, 20)] private int zRange = 2;
    [SerializeField, Range(0, 1)] private float yRange = 0.2f;
    [SerializeField, Space, Range(0, 1)] private float effectOffset = 0.2f;
    [SerializeField, Range(0.5f, 3)] private float effectScale = 1.2f;

    private void OnValidate()
    {
        // OnValidate can also run in play mode; this check keeps the grid fixed then.
        if (Application.isPlaying == false)
        {
            if (isActive)
            {
                DestroyAllCells();
                GenerateGrid();
            }
        }
    }

    private void DestroyAllCells()
    {
        Tile[] childs = GetComponentsInChildren<Tile>();

        foreach (Tile child in childs)
        {
            // DestroyImmediate is used because Destroy is not allowed in the editor outside play
            // mode.
            DestroyImmediate(child.gameObject);
        }
    }

    private void GenerateGrid()
    {
        if (tilePrefab != null)
        {
            Vector3 centerPosition = transform.position;

            // A Board must be on the same object; its size is overwritten here.
            Board localBoard = GetComponent<Board>();
            localBoard.xSize = xRange;
            localBoard.ySize = zRange;

            for (int z = 0; z < zRange; z++)
            {
                for (int x = 0; x < xRange; x++)
                {
                    // Tiles with an odd x+z are raised by yRange, giving a checkerboard of
                    // heights; with effectScale 1.2 and yRange 0.2, [1,0] sits 0.24 above [0,0]
                    // and [1,1] is back at 0.
                    Vector3 spawnPosition = centerPosition
                        + new Vector3(xOffset, 0, 0) * x * effectScale
                        + new Vector3(0, 0, zOffset) * z * effectScale
                        + new Vector3(0, (z + x) % 2 * yRange * effectScale, 0);

                    Tile newTile = Instantiate(tilePrefab, spawnPosition, Quaternion.identity, transform);
                    newTile.name = "Tile [" + x + "," + z + "]";
                    newTile.tag = "Tile";

                    newTile.transform.localScale = new Vector3(effectScale, effectScale, effectScale);
                    newTile.tileProp = TilePropertys.None;
                    newTile.SetMeUp(new int[] { x, z });



                    // The zone includes its start and excludes its end: start 3 and end 5 mark
                    // columns 3 and 4.
                    if ((x >= ConquerZoneStart) && x < ConquerZoneEnd)
                    {
                        newTile.IsVictoryTile = true;
                    }
                    else
                    {
                        newTile.IsVictoryTile = false;
                    }

                    if (x == 0)
                    {
                        newTile.spawnProp = PlayerState.Player1;
                    }
                    // With xRange 1 both checks match and Player2 wins; inner columns keep the
                    // prefab's spawnProp.
                    if (x == xRange - 1)
                    {
                        newTile.spawnProp = PlayerState.Player2;
                    }


                    // With xRange 3, tile [1,2] gives 5, which picks Effects[1] when there are 2
                    // effects.
                    int number = x * xRange + z;

                    if (Effects.Length > 0)
                    {
                        GameObject NewEffects = Instantiate(Effects[number % Effects.Length]);
                        NewEffects.transform.parent = newTile.gameObject.transform;
                        NewEffects.transform.localPosition = new Vector3(0, 0, 0);
                        NewEffects.SetActive(true);


                        // Every child of the tile, including any from the prefab, is lifted to
                        // effectOffset, and the two levels below it are centred on their parents.
                        foreach (Transform child in newTile.gameObject.transform)
                        {
                            child.localPosition = new Vector3(0, effectOffset, 0);
                            foreach (Transform subChild in child)
                            {
                                subChild.localPosition = new Vector3(0, 0, 0);
                                foreach (Transform deeperSubchild in subChild)
                                {
                                    deeperSubchild.localPosition = new Vector3(0, 0, 0);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
