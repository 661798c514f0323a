// Stand-in for UnityEngine.SceneManagement: a load finishes at the frame's end, destroying every
// object not kept by DontDestroyOnLoad, and raises sceneLoaded so the host can build the scene.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;
        static (Scene scene, LoadSceneMode mode, AsyncOperation op)? pending;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// A scene loaded by name gets build index -1 in this stub, unlike Unity, which reports its
        /// index in the build settings.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) =>
            Load(new Scene { name = sceneName, buildIndex = -1 }, mode);

        /// <summary>
        /// The name stays empty in this stub, unlike Unity, which fills in the loaded scene's name.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) =>
            Load(new Scene { name = "", buildIndex = sceneBuildIndex }, LoadSceneMode.Single);

        static AsyncOperation Load(Scene scene, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            op.done = () => pending?.op != op;
            pending = (scene, mode, op);
            return op;
        }

        internal static void FinishLoad()
        {
            if (pending == null) return;
            var (scene, mode, _) = pending.Value;
            pending = null;
            if (mode == LoadSceneMode.Single)
                foreach (var g in Player.objects.Where(g => g.transform.parent == null && !g.kept).ToArray()) Player.DestroyNow(g);
            active = scene;
            sceneLoaded?.Invoke(scene, mode);
        }

        internal static void Reset(string sceneName)
        {
            pending = null;
            sceneLoaded = null;
            active = new Scene { name = sceneName, buildIndex = -1 };
        }
    }
}
