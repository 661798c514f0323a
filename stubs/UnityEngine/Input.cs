// Stand-in for UnityEngine's Input (one touch, mirrored to the mouse as on a phone, and the
// OnMouseDown/OnMouseDrag/OnMouseUp messages), Camera, Screen, Application and LayerMask.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None = 0, Escape = 27 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        internal static Touch? touch;
        internal static KeyCode key;
        static GameObject pressed;

        public static int touchCount => touch == null ? 0 : 1;
        public static Touch GetTouch(int index) => touch.Value;
        public static Vector3 mousePosition => touch?.position ?? lastPosition;
        internal static Vector2 lastPosition;

        public static bool GetMouseButtonDown(int button) => touch?.phase == TouchPhase.Began;
        public static bool GetMouseButton(int button) => touch != null && touch.Value.phase != TouchPhase.Ended;
        public static bool GetMouseButtonUp(int button) => touch?.phase == TouchPhase.Ended;
        /// <summary>
        /// This is true only in the frame the key is set, the same as GetKeyDown. Unity's GetKey
        /// stays true for as long as the key is held.
        /// </summary>
        public static bool GetKey(KeyCode k) => key == k;
        public static bool GetKeyDown(KeyCode k) => key == k;

        /// <summary>Sent to the object whose enabled collider is under the pointer, the one nearest
        /// the camera (then the first made); drag and up go to the same object.</summary>
        internal static void SendMouseEvents()
        {
            if (touch == null) return;
            var phase = touch.Value.phase;
            if (phase == TouchPhase.Began)
            {
                pressed = null;
                if (Camera.main == null) return;
                Vector3 p = Camera.main.ScreenToWorldPoint(mousePosition);
                foreach (var c in Physics2D.Colliders().Where(c => c.gameObject.layer != 2 && c.Contains(p)))
                    if (pressed == null || c.transform.position.z < pressed.transform.position.z) pressed = c.gameObject;
                if (pressed) pressed.SendMessage("OnMouseDown");
            }
            else if (!pressed) return;
            else if (phase == TouchPhase.Ended) pressed.SendMessage("OnMouseUp");
            else pressed.SendMessage("OnMouseDrag");
        }

        internal static void EndFrame()
        {
            key = KeyCode.None;
            if (touch == null) return;
            lastPosition = touch.Value.position;
            touch = touch.Value.phase == TouchPhase.Ended ? null : new Touch { phase = TouchPhase.Stationary, position = lastPosition };
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed here. Unity reports the real screen or window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main => Player.objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .SelectMany(g => g.components).OfType<Camera>().FirstOrDefault(c => c.enabled);

        /// <summary>Orthographic: the screen's centre is the camera's position; z adds to the camera's.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = orthographicSize * 2f / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = DefaultDataPath;
        internal static string DefaultDataPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-standin");
        /// <summary>
        /// This is always reachable here. Unity reports the device's actual connection.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        internal static bool quit;
        internal static string openedUrl;
        public static void Quit() => quit = true;
        public static void OpenURL(string url) => openedUrl = url;
    }

    public struct LayerMask
    {
        /// <summary>Unity's built-in layers, then the game's user layers from 8 on.</summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "InteractableObject" };
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
        public static int GetMask(params string[] layerNames) => layerNames.Sum(n => 1 << NameToLayer(n));
    }
}
