// Stand-in for the Unity engine's SceneManager (not Unity): scenes are built by builders the host registers.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }

        internal Scene(string name)
        {
            this.name = name;
        }
    }

    public static class SceneManager
    {
        // Pending until the end of the current Step (or of the next one when called outside a Step).
        public static void LoadScene(string sceneName)
        {
            Engine.RequestLoad(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene(Engine.activeScene);
        }

        // Stand-in only: the code that builds a scene's objects.
        public static void RegisterBuilder(string sceneName, Action build)
        {
            Engine.builders[sceneName] = build;
        }
    }
}
