/*
 * Base for menus: shows and hides its children while pausing time, tracks one active window in a
 * static field shared by every Menu, and loads scenes asynchronously with an optional progress
 * bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    public bool Shown = false;
    [SerializeField] protected GameObject baseMenuPanel;
    /// <summary>
    /// Static, so every Menu subclass reads and changes the same active window.
    /// </summary>
    protected static GameObject activeWindow;

    public void StartLoadingScene(int toLoadScene, Slider loadingBar)
    {
        StartCoroutine(LoadAsynchronously(toLoadScene, loadingBar));
    }
    private void Start()
    {
        SetBaseMenu();
    }

    /// <summary>
    /// Without a loading bar the load still starts, but the coroutine ends at once.
    /// </summary>
    static IEnumerator LoadAsynchronously(int SceneIndex, Slider loadingBar)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(SceneIndex);

        if (loadingBar != null)
        {
            loadingBar.gameObject.SetActive(true);

            while (!operation.isDone)
            {
                // Unity reports load progress up to 0.9 before scene activation, so dividing by
                // 0.9 fills the bar; 0.45 shows as 0.5.
                float progress = Mathf.Clamp01(operation.progress / .9f);

                loadingBar.value = progress;
                yield return null;
            }
        }


    }

    public void CloseGame()
    {
        Application.Quit();
    }
    public void CloseMenu()
    {
        Show(false);
    }

    /// <summary>
    /// Toggles every direct child rather than this object, so this component keeps running; showing
    /// pauses the game with timeScale 0 and hiding sets it back to 1.
    /// </summary>
    public void Show(bool show)
    {
        foreach (Transform tChild in transform)
        {
            tChild.gameObject.SetActive(show);
        }
        Shown = show;
        if (show)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
    public void OpenSettingsMenu(GameObject settingsMenu)
    {
        settingsMenu.gameObject.SetActive(true);
    }

    public void PlayCredits(GameObject textPrefab)
    {
        StartCoroutine(CreditsAnimation(textPrefab));
    }

    public void ShowBaseMenu()
    {
        baseMenuPanel.SetActive(true);
    }

    public void SetBaseMenu()
    {
        activeWindow = baseMenuPanel;
    }

    public void SetActiveWindow(GameObject window)
    {
        activeWindow = window;
    }

    static IEnumerator CreditsAnimation(GameObject prefab)
    {
        float MaxDuration = 10; //seconds
        float TimeLeft = MaxDuration;
        int DisplayedNames = 0;
        List<GameObject> DisplayedTexts = new List<GameObject>();
        string[] PossibleNames = new string[] { "Alpha", "Bravo", "Charlie", "Delta", "♥Echo♥", "Foxtrot", "Golf", "Hotel", "India", "Juliett" };



        while (TimeLeft > 0)
        {
            //text will appear every 3rd of a second
            if ((MaxDuration - TimeLeft) * 3 > DisplayedNames)
            {
                // Counts the slots that fell due since the last frame: at 1.1 s elapsed with 3
                // shown, (int)3.3 is 3, so none; at 1.4 s, 4.2 gives one more.
                for (int i = (int)((MaxDuration - TimeLeft) * 3) - DisplayedNames; i > 0; i--)
                {
                    print("maybe later there can be some fun credits");
                }
                DisplayedNames = (int)((MaxDuration - TimeLeft) * 3);
            }
            // Uses scaled time, so the countdown does not advance while timeScale is 0.
            TimeLeft -= Time.deltaTime;
            yield return null;
        }
        foreach (GameObject text in DisplayedTexts)
        {
            Destroy(text);
        }
    }
}
