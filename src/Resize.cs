/*
 * Polls the screen size and keeps the shared static ScreenSize up to date. Start records the
 * current size. After a 2-second delay, the coroutine compares Screen.width and Screen.height
 * every 0.3 seconds. On a change it calls calculate_rects and stores the new size.
 */
using UnityEngine;
using UnityEngine.UI;
using static LoaderSlicica;
using System.Collections;
public class Resize : MonoBehaviour
{

    int lastWidth;
    int lastHeight;

    public static Vector2 CanvasSize = new Vector2(360, 600);
    public static Vector2 ScreenSize;

    bool stay = true;

    void Awake()
    {
        calculate_rects();
        DontDestroyOnLoad(this);
    }
    /// <summary>
    /// Lets other code fill ScreenSize before any Resize instance has run Start.
    /// </summary>
    public static void InitSize()
    {
        ScreenSize.x = Screen.width;
        ScreenSize.y = Screen.height;
    }
    void Start()
    {
        ScreenSize.x = Screen.width;
        ScreenSize.y = Screen.height;
        lastWidth = Screen.width;
        lastHeight = Screen.height;
        StartCoroutine("check_for_resize");
    }

    IEnumerator check_for_resize()
    {
        yield return new WaitForSeconds(2.0f);
        // Clearing stay in OnDestroy makes this loop exit the next time it wakes.
        while (stay)
        {
            if (lastWidth != Screen.width || lastHeight != Screen.height)
            {

                calculate_rects();
                lastWidth = Screen.width;
                lastHeight = Screen.height;
                ScreenSize.x = Screen.width;
                ScreenSize.y = Screen.height;
            }
            yield return new WaitForSeconds(0.3f);
        }
    }

    void OnDestroy()
    {
        stay = false;
    }

    void calculate_rects()
    {

    }


}
