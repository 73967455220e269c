// Stands in for Unity's engine: input, time, screen, application, sound and the log.
using System;
using System.Collections.Generic;

namespace UnityEngine {

    public enum KeyCode { LeftShift }

    // The host sets what is held in this frame and what was held in the frame before.
    public static class Input {
        public static HashSet<string> held = new HashSet<string>();
        public static HashSet<string> before = new HashSet<string>();
        public static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
        public static bool GetButtonDown(string buttonName) => held.Contains(buttonName) && !before.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
        public static bool GetKeyUp(KeyCode key) => before.Contains(key.ToString()) && !held.Contains(key.ToString());
    }

    public static class Time {
        public static float deltaTime = 0.02f;
        public static float timeSinceLevelLoad;
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public struct Resolution {
        public int width, height;
    }

    public static class Screen {
        public static int width = 1024, height = 768;
        public static bool fullScreen;
        public static Resolution currentResolution = new Resolution { width = 1920, height = 1080 };

        public static void SetResolution(int width, int height, bool fullscreen) {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Application {
        // The level asked for last; the host loads it when it differs from the scene it runs.
        public static int loadedLevel;
        // Quit clears it, and the host ends.
        public static bool isPlaying = true;

        public static void LoadLevel(int index) => loadedLevel = index;

        public static void Quit() => isPlaying = false;
    }

    public static class AudioListener {
        public static float volume = 1;
    }
}
