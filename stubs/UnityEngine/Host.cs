// Host side: what the Unity player does around the game and Unity itself has no member for. It runs
// frames, gives the touch and keys, resets the world between runs and says where data is kept and
// what Application.Quit and OpenURL were asked.
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 60f;

        public static void Frame(float deltaTime = FrameTime) => Player.Frame(deltaTime);

        /// <summary>Runs frames of FrameTime for the given game time.</summary>
        public static void Run(float seconds)
        {
            for (float t = FrameTime / 2f; t < seconds; t += FrameTime) Frame();
        }

        /// <summary>Each touch step runs one frame.</summary>
        public static void TouchDown(Vector2 screenPoint) => Touch(TouchPhase.Began, screenPoint);
        public static void TouchMove(Vector2 screenPoint) => Touch(TouchPhase.Moved, screenPoint);
        public static void TouchUp() => Touch(TouchPhase.Ended, Input.mousePosition);

        static void Touch(TouchPhase phase, Vector2 screenPoint)
        {
            Input.touch = new UnityEngine.Touch { phase = phase, position = screenPoint };
            Frame();
        }

        /// <summary>The key is down for one frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.key = key;
            Frame();
        }

        public static string DataPath { get => Application.persistentDataPath; set => Application.persistentDataPath = value; }
        public static bool QuitCalled => Application.quit;
        public static string OpenedUrl => Application.openedUrl;

        /// <summary>Destroys everything and clears input, time, the scene (now sceneName) and what the
        /// stand-ins kept.</summary>
        public static void Reset(string sceneName = "")
        {
            foreach (var g in Player.objects.Where(g => g.transform.parent == null).ToArray()) Player.DestroyNow(g);
            Player.routines.Clear();
            Player.doomed.Clear();
            Input.touch = null;
            Input.key = KeyCode.None;
            Time.time = 0f;
            SceneManager.Reset(sceneName);
            EventSystem.current = null;
            Application.quit = false;
            Application.openedUrl = null;
            GameAnalyticsSDK.GameAnalytics.Events.Clear();
            EasyMobile.Advertising.Reset();
            Advertisements.Advertisement.Reset();
            Vungle.Reset();
        }
    }
}
