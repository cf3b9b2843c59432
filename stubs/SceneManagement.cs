// Stand-in for the engine's scene loading (UnityEngine.SceneManagement). A load ends the current
// scene's objects and raises sceneLoaded, on which the host builds the new scene.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;

        // The build list, as the host sets it: each scene's name and build index.
        public static readonly Dictionary<string, int> buildIndices = new Dictionary<string, int>();

        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName)
        {
            if (!buildIndices.TryGetValue(sceneName, out int index))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            active = new Scene { name = sceneName, buildIndex = index };
            Engine.Clear(() => sceneLoaded?.Invoke(active));
        }
    }
}
