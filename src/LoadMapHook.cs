/*
 * Keeps itself across scene loads while holding a map prefab loaded by number from Resources. Once
 * an object tagged "Game" exists, it parents a map instance under it, enables every Player and the
 * Game component, and then destroys itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadMapHook : MonoBehaviour {
  [SerializeField]
  static GameObject map;

  void Start() {
    DontDestroyOnLoad(this);
  }

  public void SetMap(int p_map) {
    string mapName;

    // The number is zero-padded to three digits: 7 becomes "Map007", 42 becomes "Map042" and 123
    // becomes "Map123".
    if (p_map >= 100) {
      mapName = "Map" + p_map;
    } else if (p_map >= 10) {
      mapName = "Map0" + p_map;
    } else {
      mapName = "Map00" + p_map;
    }

    map = Resources.Load("Maps/" + mapName) as GameObject;
  }

  void LateUpdate() {
    GameObject game = GameObject.FindGameObjectWithTag("Game");
    if (game) {
      GameObject instance = Instantiate(map);
      instance.transform.SetParent(game.transform);

      foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player")) {
        player.GetComponent<Player>().enabled = true;
      }

      game.GetComponent<Game>().enabled = true;
      Destroy(gameObject);
    }
  }

  void Update() { }
}
