/*
 * Escape toggles the pause menu when the base panel is the active window; otherwise it closes the
 * open sub-window and makes the base panel active again, reopening it unless the window was a
 * spawn menu or tutorial panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EscapeMenu : Menu
{
    public SettingsMenu settingsMenu;
    // Start is called before the first frame update
    void Start()
    {
        Shown = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (activeWindow == baseMenuPanel)
            {
                Shown = !Shown;
                Show(Shown);
            }

            if (activeWindow.GetComponent<TutorialPanel>())
            {
                activeWindow.GetComponent<TutorialPanel>().ClosePanel();
            }

            if (activeWindow != baseMenuPanel) //all other windows open
            {
                activeWindow.SetActive(false);
                if (activeWindow.GetComponent<UnitSpawnMenu>() == null && activeWindow.GetComponent<TutorialPanel>() == null)
                {
                    ShowBaseMenu();
                }
                activeWindow = baseMenuPanel;
            }
        }
    }

    public void ChangeToMainmenu()
    {
        // Show(true) sets timeScale to 0, so it is restored before loading scene 0 without a
        // loading bar.
        Time.timeScale = 1;
        StartLoadingScene(0, null);
    }
}
