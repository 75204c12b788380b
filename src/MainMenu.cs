/*
 * Main menu that plays intro then loop music, enables the play button once a map is chosen and
 * loads the game scene with the chosen map. SelectMap records a choice and FixSelection copies it
 * into selectionCache, but LoadMap reads only the cache, so FixSelection must run before LoadMap.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class MainMenu : Menu
{
    /// <summary>
    /// Static so it blocks repeated LoadMap calls while a load runs; Start clears it because
    /// statics survive scene changes.
    /// </summary>
    static bool LoadingInProgress = false;

    [SerializeField] Slider loadingBar;

    [SerializeField] LoadMapHook hook;
    [SerializeField, Space]
    GameObject mapSelection;
    [SerializeField]
    Button playButton;
    [SerializeField]
    AudioSource musicIntro;
    [SerializeField]
    AudioSource musicLoop;
    [SerializeField]
    AudioSource ButtonClick;
    int selectedMap = 0;
    int selectionCache = 0;

    private void Start()
    {
        LoadingInProgress = false;
        GameObject lobbyManager = GameObject.FindGameObjectWithTag("LobbyManager");
        if (lobbyManager)
        {
            Destroy(lobbyManager);

        }
        musicIntro.Play();
        // The loop starts when the intro clip ends.
        musicLoop.PlayDelayed(musicIntro.clip.length);
    }


    public void SelectMap(int selection)
    {
        selectedMap = selection;
        playButton.interactable = true;
        playButton.GetComponent<Image>().color = Color.white;
        playButton.GetComponentInChildren<TextMeshProUGUI>().color = Color.white;
    }

    //<Multiplayer>
    public void FixSelection()
    {
        // A zero selection leaves the cache alone, so a map fixed earlier stays in effect.
        if (selectedMap != 0)
        {
            selectionCache = selectedMap;
        }
    }

    public void ClearSelection()
    {
        selectionCache = 0;
    }
    //</Multiplayer>
    public void LoadMap()
    {
        if (!LoadingInProgress)
        {
            LoadingInProgress = true;
            // With no fixed map (cache 0) the guard is released and nothing loads.
            if (selectionCache <= 0)
            {
                print("this button trys to open a wrong index");
                LoadingInProgress = false;
                return;
            }
            Instantiate(hook);
            // SetMap is called on the serialized hook reference with the cached index, then scene
            // 1 loads with the progress bar.
            hook.SetMap(selectionCache);
            StartLoadingScene(1, loadingBar);
        }
    }

    public void LoadScene(int scene)
    {
        StartLoadingScene(scene, loadingBar);
    }

    public void ShowMapselection()
    {
        baseMenuPanel.SetActive(false);
        activeWindow = mapSelection;
        mapSelection.SetActive(true);
    }

    private void Update()
    {
        PlaySoundOnMouseClick();

        // The play button stays grey and disabled while neither a map nor a cached map is set.
        if (selectedMap == 0 && selectionCache == 0)
        {
            playButton.interactable = false;
            playButton.GetComponent<Image>().color = Color.gray;
            playButton.GetComponentInChildren<TextMeshProUGUI>().color = Color.gray;
        }

        // GetKey is true on every frame Escape is held, so this repeats for as long as it is held.
        if (Input.GetKey(KeyCode.Escape) && activeWindow != null) //all other windows open
        {
            activeWindow.SetActive(false);
            if (activeWindow.GetComponent<UnitSpawnMenu>() == null && activeWindow.GetComponent<TutorialPanel>() == null)
            {
                ShowBaseMenu();
            }
            activeWindow = baseMenuPanel;
        }

    }

    private void PlaySoundOnMouseClick()
    {
        if (Input.GetMouseButtonDown(0) && UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != null)
        {
            ButtonClick.Play();
        }
    }
}
