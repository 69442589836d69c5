// Stand-in for the Unity engine's scene manager: a scene is known by its name only. Loading one destroys
// the objects not kept with DontDestroyOnLoad, makes it active and raises sceneLoaded.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    public class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return new Scene(Engine.ActiveSceneName);
        }

        /// <summary>Switches at the end of the running frame, or at once outside a frame.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Engine.LoadScene(sceneName, op);
            return op;
        }

        internal static void RaiseSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            sceneLoaded?.Invoke(scene, mode);
        }

        internal static void ClearHandlers()
        {
            sceneLoaded = null;
        }
    }
}
