/*
 * A win screen menu. It shows the winning team's sprite, plays its AudioSource when enabled and
 * loads toLoadScene through the inherited StartLoadingScene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class WinScreen : Menu
{
    public int toLoadScene;
    public Image winImage;

    public Sprite winSpritePlayerOne;
    public Sprite winSpritePlayerTwo;
        public void LoadMainMenu()
    {
        StartLoadingScene(toLoadScene, null);
    }

    public void SetWinImage(Player winner)
    {
        if (winImage == null)
        {
            print("Win Image not set!");
            return;
        }

        // A team other than Player1 or Player2 leaves the image unchanged, and a missing sprite
        // only prints a message.
        if (winner.team == PlayerState.Player1)
        {
            if (winSpritePlayerOne != null)
            {
                winImage.sprite = winSpritePlayerOne;
            }
            else
            {
                print("Win Sprite (P1) not set!");
            }
        }
        if (winner.team == PlayerState.Player2)
        {

            if (winSpritePlayerTwo != null)
            {
                winImage.sprite = winSpritePlayerTwo;
            }
            else
            {
                print("Win Sprite (P2) not set!");
            }
        }
    }

    private void OnEnable()
    {

        // This needs an AudioSource on the same GameObject.
        GetComponent<AudioSource>().Play();
    }
}
