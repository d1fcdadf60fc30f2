// Stand-in for the Unity engine's runtime statics (not Unity): Time, Input, Screen, Application, Debug, attributes.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        S = 115
    }

    public static class Input
    {
        static bool held;
        static bool down;
        static bool up;
        static KeyCode keyUp;

        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;

        // Stand-in setters: the host presses and releases; the per-frame flags last for the next Step.
        public static void PressMouse()
        {
            held = true;
            down = true;
        }

        public static void ReleaseMouse()
        {
            held = false;
            up = true;
        }

        public static void ReleaseKey(KeyCode key)
        {
            keyUp = key;
        }

        /// <summary>
        /// Only button 0 is tracked in this stub, so buttons 1 and 2 always read false, while Unity
        /// reports them too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyUp(KeyCode key) { return key != KeyCode.None && key == keyUp; }

        internal static void EndFrame()
        {
            down = false;
            up = false;
            keyUp = KeyCode.None;
        }

        internal static void Reset()
        {
            EndFrame();
            held = false;
            mousePosition = Vector3.zero;
            multiTouchEnabled = true;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "PuzzleGameData");

        // Setting it makes PlayerPrefs reload from the new folder.
        public static string persistentDataPath
        {
            get { return dataPath; }
            set
            {
                dataPath = value;
                PlayerPrefs.Load();
            }
        }

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
            Engine.Print("OpenURL " + url);
        }

        public static void Quit()
        {
            // In this stub Quit only logs and saves PlayerPrefs, and the program keeps running; in
            // a Unity player it ends the application, saving PlayerPrefs as it goes.
            Engine.Print("Application.Quit");
            PlayerPrefs.Save();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
    }

    public enum PrimitiveType
    {
        Cube,
        Plane
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
