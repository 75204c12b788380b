/*
 * Drives an options panel. Start fills a resolution dropdown from the screen's supported modes,
 * selects the current mode, and syncs the toggles and timer slider from stored values. The public
 * handlers are wired to UI events and push each change to the screen, render settings, the audio
 * mixer or GamePhases statics. The static fullScreen and chosenRes keep the chosen mode across
 * instances. ToggleFullScreen reuses ChangeResolution so that size and window mode are applied
 * together, which needs the resolutions list from Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class SettingsMenu : MonoBehaviour
{
    [SerializeField]
    AudioMixer MainAudioMixer;
    [SerializeField]
    AudioClip sfxClip, ambientClip;
    [SerializeField]
    AudioSource sfxSource;
    [SerializeField]
    AudioSource ambientSource;

    [SerializeField] Menu parentMenu;

    static bool fullScreen = true;
    /// <summary>
    /// 999 means no resolution has been chosen yet. Any other value is an index into resolutions,
    /// not into Screen.resolutions.
    /// </summary>
    static int chosenRes = 999;

    [Space]
    [SerializeField] Toggle timerSwitch;
    [SerializeField] Slider timerSecondsSlider;
    [SerializeField] Text timerSecondsText;


    [SerializeField, Space]
    Dropdown resolutionDropdownMenu;
    [SerializeField] Toggle fullScreenToggle;
   
    List<Resolution> resolutions;
    List<Light> sceneLights = new List<Light>();
    Color gammaMin = new Color(0.1f, 0.1f, 0.1f);
    Color gammaMax = new Color(0.8f, 0.8f, 0.8f);
  
    private void Start()
    {
        // Lights are collected once, so lights created later are not changed by ChangeGamma.
        sceneLights.AddRange(FindObjectsOfType<Light>());

        if (resolutionDropdownMenu == null)
        {
            resolutionDropdownMenu = GetComponentInChildren<Dropdown>();
        }

        resolutionDropdownMenu.ClearOptions();
        resolutions = new List<Resolution>();
        List<string> options = new List<string>();

        // Screen.resolutions can repeat a size, for example at different refresh rates. Only the
        // first entry for each width x height string is kept, so resolutions and the dropdown
        // options stay index aligned.
        for (int i = 0; i < Screen.resolutions.Length; i++)
        {
            if (!options.Contains(Screen.resolutions[i].width.ToString() + " x " + Screen.resolutions[i].height.ToString()))
            {
                resolutions.Add(Screen.resolutions[i]);
                options.Add(Screen.resolutions[i].width.ToString() + " x " + Screen.resolutions[i].height.ToString());

            }
        }

        resolutionDropdownMenu.AddOptions(options);
        
        for (int i = 0; i < resolutions.Count; i++)
        {

            // Only runs while nothing is chosen; it stores i, the index of the kept entry that
            // matches the current resolution.
            if(chosenRes == 999)
            {
                if (Screen.currentResolution.width == resolutions[i].width)
                {
                    if (Screen.currentResolution.height == resolutions[i].height)
                    {
                        chosenRes = i;
                        resolutionDropdownMenu.value = i;
                        continue;
                    }
                }
            }
        }
        // Applies the stored index once, after the current resolution has been looked up; with
        // no listed match there is none, and the dropdown and the screen stay as they are.
        if (chosenRes != 999)
            resolutionDropdownMenu.value = chosenRes;

        fullScreenToggle.isOn = fullScreen;

        RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Skybox;
        timerSwitch.isOn = GamePhases.turnTimerEnabled;
        timerSecondsSlider.value = GamePhases.turnTimer;
        timerSecondsText.text = ((int)GamePhases.turnTimer).ToString() + " seconds.";
    }

    public void ToggleTurnTimer(bool active)
    {
       GamePhases.turnTimerEnabled = active;

       // Stopping every coroutine on the scene's GamePhases halts a running turn countdown. With
       // no GamePhases present, only the static flag changes.
       if (FindObjectOfType<GamePhases>())
       {
           FindObjectOfType<GamePhases>().StopAllCoroutines();
       }
       
    }
    public void ChangeTurnTime(float turnTime)
    {
        GamePhases.turnTimer = turnTime;
        if (timerSecondsText != null)
        {
            timerSecondsText.text = (((int)turnTime).ToString()) + " seconds.";
        }        
    }
    public void ToggleCameraPan(bool active)
    {
        GamePhases.cameraPanOnTurnBegin = active;
    }

    public void ToggleFullScreen(bool active)
    {
        fullScreen = active;
        if (fullScreen)
        {
            Screen.fullScreen = true;
            Screen.fullScreenMode = FullScreenMode.ExclusiveFullScreen;
            // Reapplied so SetResolution receives the new full screen flag together with the
            // current size, once one is chosen.
            if (chosenRes != 999)
                ChangeResolution(chosenRes);

        }
        else
        {
            Screen.fullScreen = false;
            Screen.fullScreenMode = FullScreenMode.Windowed;
            if (chosenRes != 999)
                ChangeResolution(chosenRes);
        }

    }
    public void ChangeResolution(int option)
    {
        // The option must index the list built in Start. The current fullScreen flag is passed so
        // the window mode is kept.
        Screen.SetResolution(resolutions[option].width, resolutions[option].height, fullScreen);
        Display.main.SetRenderingResolution(resolutions[option].width, resolutions[option].height);

        chosenRes = option;
    }

    public void ChangeGamma(float sliderValue)
    {
        // Color.Lerp clamps its factor to 0..1. For a value of 0.5, each ambient colour becomes
        // 0.45 grey, each collected light gets intensity 1.0 and ambientIntensity becomes 0.5.
        RenderSettings.ambientLight = Color.Lerp(gammaMin, gammaMax, sliderValue);
        RenderSettings.ambientSkyColor = Color.Lerp(gammaMin, gammaMax, sliderValue);
        RenderSettings.ambientGroundColor = Color.Lerp(gammaMin, gammaMax, sliderValue);
        RenderSettings.ambientEquatorColor = Color.Lerp(gammaMin, gammaMax, sliderValue);

        foreach(Light light in sceneLights)
        {
            light.intensity = sliderValue + 0.5f;
        }
        RenderSettings.ambientIntensity = sliderValue;

    }

    public void ChangeMusicVolume(float value)
    {
        // The string names an exposed parameter of the mixer, and the slider value is passed
        // through unchanged.
        MainAudioMixer.SetFloat("BGMVol", value);

    }

    public void ChangeSFXVolume(float value)
    {
        MainAudioMixer.SetFloat("SFXVol", value);
        // The clip starts only when idle, so the new level can be heard while dragging without
        // restarting it on every change.
        if(!sfxSource.isPlaying)
        {
            sfxSource.Play();
        }
    }
    public void ChangeAmbienceVolume(float value)
    {
        MainAudioMixer.SetFloat("EnvVol", value);
        if (!ambientSource.isPlaying)
        {
            ambientSource.Play();
        }
    }

    private void Update()
    {
    }

    public void DoHiddenStuff()
    {
        // Gives each material under the parent Game object a random shade between red and blue.
        // renderer.materials yields per-renderer material instances.
        foreach (Renderer renderer in GetComponentInParent<Game>().gameObject.GetComponentsInChildren<Renderer>())
        {
            foreach (Material mat in renderer.materials)
            {
                mat.color = Color.Lerp(Color.red,Color.blue, Random.Range(0.4f, 0.6f));
            }
        }
    }
}
