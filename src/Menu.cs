/*
 * Main-menu handlers: start loads scene index 1 and quit exits; the other methods swap between the
 * main, options and credits panels, toggle fullscreen and set the global volume.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour {
    public GameObject main;

    public GameObject options;
    public GameObject credits;
    public Toggle isFullScreen;

    public int initialWindowHeight;
    public int initialWindowWidth;

    /// <summary>
    /// The window size at startup is kept so that leaving fullscreen can restore it.
    /// </summary>
    void Start() {
        initialWindowHeight = Screen.height;
        initialWindowWidth = Screen.width;
    }

    public void StartGame() {
        Debug.Log("Starting game");
        Application.LoadLevel(1);

    }

    public void QuitGame() {
        Debug.Log("Exiting game");
        Application.Quit();

    }

    public void SwitchFullScreen(bool fullScreen) {
        Debug.Log("Fullscreen? :" + fullScreen);

        if (fullScreen) {
            // Fullscreen uses the monitor's current resolution.
            Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
        } else {
            Screen.SetResolution(initialWindowWidth, initialWindowHeight, false);
        }

    }

    public void SwitchCanvas() {
        Debug.Log("Switch Canvas in");

        // Acts as a toggle: from main it opens options; otherwise it hides options and shows main.
        if (main.activeInHierarchy) {
            Debug.Log("main enabled");
            main.SetActive(false);
            options.SetActive(true);
            // Syncs the toggle with the real screen state when options open.
            isFullScreen.isOn = Screen.fullScreen;
        }
        else {
            Debug.Log("main disabled");
            options.SetActive(false);
            main.SetActive(true);
        }

    }

    public void ShowCredits() {
        main.SetActive(false);
        credits.SetActive(true);
    }

    public void CloseCredits() {
        credits.SetActive(false);
        main.SetActive(true);
    }

    public void SetSoundVolume(float value) {
        // AudioListener.volume is global and scales all audio.
        AudioListener.volume = value;
    }

}
