/*
 * Runs the game headlessly and drives it with simulated input. Setup resets the engine, points
 * storage, screen and content at the given values, and binds each scene name to its builder. Boot
 * then loads the splash and gallery scenes by those names and runs frames. Click, Drag, Key and
 * Send turn a command into pointer, key or message input and always finish with at least one
 * frame, so scripts have reacted before the next command. Execute parses one text line into these
 * calls and catches any failure, so a bad line never stops the input loop.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: plays Unity's part (scenes, frames) and the device's (taps, keys, the activity's
/// messages, the connection). The program and the tests drive the game through it.
/// </summary>
public static class Game
{
    /// <summary>
    /// Every frame advances the engine by this fixed step, so Run(1f) takes about 50 frames;
    /// summing 0.02 in float can add or drop one.
    /// </summary>
    public const float StepSeconds = 0.02f;

    public static void Setup(string dataPath, int width = 1080, int height = 1920, string contentFolder = null)
    {
        Engine.Reset();
        Directory.CreateDirectory(dataPath);
        Application.persistentDataPath = dataPath;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Screen.SetResolution(width, height, false);
        if (contentFolder != null)
        {
            WWW.contentFolder = contentFolder;
        }
        SceneManager.RegisterBuilder("01. SplashPage", SplashPageScene.Build);
        SceneManager.RegisterBuilder("02. GalleryPage", GalleryPageScene.Build);
        SceneManager.RegisterBuilder("03. GamePage", GamePageScene.Build);
        SceneManager.RegisterBuilder("04. ShareScreen", ShareScreenScene.Build);
    }

    /// <summary>
    /// Must follow Setup, since it loads scenes by the names registered there: 1 second of frames
    /// on the splash, then 3 on the gallery.
    /// </summary>
    public static void Boot()
    {
        SceneManager.LoadScene("01. SplashPage");
        Run(1f);
        SceneManager.LoadScene("02. GalleryPage");
        Run(3f);
    }

    public static void Frame()
    {
        Engine.Step(StepSeconds);
    }

    /// <summary>
    /// Counts simulated time, not wall time; zero or negative seconds runs no frame.
    /// </summary>
    public static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += StepSeconds)
        {
            Frame();
        }
    }

    /// <summary>
    /// A tap: a UI Button's onClick, else a press and a release at the object's screen point, so the
    /// scripts' own raycasts find it.
    /// </summary>
    public static void Click(string name)
    {
        // Throws ArgumentException when no active object has the name; Execute catches and prints
        // it.
        GameObject go = Require(name);
        Button button = go.GetComponent<Button>();
        // An enabled Button is clicked through its listeners with one frame after; a disabled one
        // falls through to the pointer path below.
        if (button != null && button.enabled)
        {
            button.onClick.Invoke();
            Frame();
            return;
        }
        // The press and the release each get their own frame, and two frames follow the release,
        // so scripts that see a press and then a release across frames have run both before the
        // call returns.
        Input.mousePosition = ScreenPoint(go);
        Input.PressMouse();
        Frame();
        Input.ReleaseMouse();
        Frame();
        Frame();
    }

    /// <summary>
    /// Press on the object, move to world x,y over a few frames, release.
    /// </summary>
    public static void Drag(string name, float x, float y)
    {
        GameObject go = Require(name);
        Slider slider = go.GetComponent<Slider>();
        if (slider != null)
        {
            // The event system's slider drag: the value follows x along the slider's width.
            RectTransform rect = go.GetComponent<RectTransform>();
            // Half the slider's world width: a 400-unit slider at scale 0.0044 gives half = 0.88,
            // so x at the slider's centre gives fraction 0.5, which for a range of 1 to 8 is 4.5.
            float half = rect.sizeDelta.x * rect.lossyScale.x / 2f;
            // Mathf.Lerp clamps the fraction to 0..1, so an x left of the slider gives minValue
            // and one right of it gives maxValue.
            slider.value = Mathf.Lerp(slider.minValue, slider.maxValue, (x - go.transform.position.x + half) / (2f * half));
            Frame();
            return;
        }
        Vector3 from = ScreenPoint(go);
        // The target keeps the object's own z, so the drag stays in its depth plane.
        Vector3 to = Camera.main.WorldToScreenPoint(new Vector3(x, y, go.transform.position.z));
        Input.mousePosition = from;
        Input.PressMouse();
        Frame();
        // Five equal steps: step i sits at i/5 of the way, ending exactly on the target at i = 5.
        for (int i = 1; i <= 5; i++)
        {
            Input.mousePosition = Vector3.Lerp(from, to, i / 5f);
            Frame();
        }
        Input.ReleaseMouse();
        Frame();
        Frame();
    }

    public static void Key(string key)
    {
        // Only a release is sent. A name other than "escape" is parsed case-insensitively, so
        // "space" gives KeyCode.Space and an unknown name throws, which Execute reports.
        Input.ReleaseKey(key == "escape" ? KeyCode.Escape : (KeyCode)Enum.Parse(typeof(KeyCode), key, true));
        Frame();
    }

    /// <summary>
    /// The activity's UnitySendMessage.
    /// </summary>
    public static void Send(string obj, string method, string arg)
    {
        GameObject go = Require(obj);
        // A null arg calls the method with no parameter.
        if (arg == null)
        {
            go.SendMessage(method);
        }
        else
        {
            go.SendMessage(method, arg);
        }
        Frame();
    }

    public static void Net(bool on)
    {
        Application.internetReachability = on ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
    }

    /// <summary>
    /// One input line; false when the input asks to quit.
    /// </summary>
    public static bool Execute(string line)
    {
        // Empty entries are dropped, so repeated spaces never make empty words; a blank line or
        // one starting with # does nothing and keeps the loop going.
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
        {
            return true;
        }
        // Too few words (IndexOutOfRangeException), a bad number or a missing object are all
        // caught below and printed, and the loop goes on.
        try
        {
            switch (w[0])
            {
                case "click":
                    Click(w[1]);
                    break;
                case "drag":
                    Drag(w[1], float.Parse(w[2], CultureInfo.InvariantCulture), float.Parse(w[3], CultureInfo.InvariantCulture));
                    break;
                case "key":
                    Key(w[1]);
                    break;
                case "send":
                    // Words from the fourth on are rejoined with single spaces: "send Obj Method a
                    // b" sends "a b"; with only three words the arg is null.
                    Send(w[1], w[2], w.Length > 3 ? string.Join(" ", w, 3, w.Length - 3) : null);
                    break;
                case "net":
                    // Anything but exactly "on", "ON" included, turns the network off.
                    Net(w[1] == "on");
                    break;
                case "wait":
                    // Invariant culture makes "0.5" mean half a second whatever the machine's
                    // locale.
                    Run(float.Parse(w[1], CultureInfo.InvariantCulture));
                    break;
                case "quit":
                    return false;
                default:
                    Engine.Print("Unknown command: " + line);
                    break;
            }
        }
        catch (Exception e)
        {
            Engine.Print("Error in '" + line + "': " + e.GetType().Name + ": " + e.Message);
        }
        return true;
    }

    static GameObject Require(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null)
        {
            throw new ArgumentException("no active object named " + name);
        }
        return go;
    }

    static Vector3 ScreenPoint(GameObject go)
    {
        BoxCollider box = go.GetComponent<BoxCollider>();
        // The BoxCollider's centre, moved into world space, is used when there is one, so the tap
        // lands on the collider even when it is offset from the object's origin.
        Vector3 world = box != null ? go.transform.TransformPoint(box.center) : go.transform.position;
        return Camera.main.WorldToScreenPoint(world);
    }
}
