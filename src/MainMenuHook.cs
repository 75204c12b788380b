/*
 * Performs the same hand-off as the number-based map loader, except that the prefab is passed in
 * directly. LateUpdate checks every frame until a "Game"-tagged object appears, and then it
 * instantiates the map and destroys itself.
 */
using UnityEngine;

public class MainMenuHook : MonoBehaviour {
  [SerializeField]
  static GameObject map;

  void Start() {
    DontDestroyOnLoad(this);
  }

  public void SetMap(GameObject p_map) {
    map = p_map;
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
