// Stand-in for what draws, animates and sounds in UnityEngine: sprites and renderers (bounds and
// sorting kept, nothing drawn), textures, GUI, Animator with clip events, AudioSource (nothing
// heard; what plays is kept) and ParticleSystem.
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public enum TextureFormat { RGBA32 = 4, DXT1 = 10 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat textureFormat = TextureFormat.RGBA32, bool mipChain = true)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Bounds bounds { get; private set; }

        /// <summary>The pivot is normalised; the size in units is the rect's pixels over pixelsPerUnit.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
            return new Sprite { bounds = new Bounds(new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0f), size) };
        }
    }

    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        /// <summary>The sprite's size times the object's scale, around its position.</summary>
        public override Bounds bounds => sprite == null ? base.bounds
            : new Bounds(transform.position + Vector3.Scale(sprite.bounds.center, transform.localScale), Vector3.Scale(sprite.bounds.size, BoxCollider2D.Abs(transform.localScale)));
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];
        public void SetVertexCount(int count) => System.Array.Resize(ref positions, count);
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static int depth { get; set; }
        /// <summary>
        /// This stub draws nothing, unlike Unity, which draws the texture into the rect during
        /// OnGUI.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
    }

    public class AnimationClip : Object
    {
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
        public void AddEvent(AnimationEvent e) => events = events.Append(e).ToArray();
    }

    /// <summary>Made in the editor in Unity; here its clips are set in code.</summary>
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    /// <summary>Plays its state's clip (the first until Play names another) and, as the clip's time
    /// passes an event, sends that message to its object.</summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        AnimationClip state;
        float clipTime;

        AnimationClip Current => state ?? runtimeAnimatorController?.animationClips.FirstOrDefault();

        public void Play(string stateName)
        {
            // This stub matches states by clip name; in Unity they are the controller's states,
            // whose names need not match their clips.
            var clip = runtimeAnimatorController?.animationClips.FirstOrDefault(c => c.name == stateName);
            if (clip == null)
            {
                Debug.Log("Animator.GotoState: State could not be found: " + stateName);
                return;
            }
            state = clip;
            clipTime = 0f;
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) =>
            Current == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = Current } };

        void OnEnable() => clipTime = 0f;

        void Update()
        {
            var clip = Current;
            if (clip == null) return;
            float from = clipTime;
            clipTime += Time.deltaTime;
            // clipTime is never wrapped by the clip's length, so each event fires once after Play
            // or enabling; in Unity a looping clip fires its events on every loop.
            foreach (var e in clip.events)
                if (e.time >= from && e.time < clipTime) gameObject.SendMessage(e.functionName);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        bool playing;
        float startTime;

        /// <summary>A clip that doesn't loop plays for its length.</summary>
        public bool isPlaying => playing && clip != null && (loop || Time.time - startTime < clip.length);

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop() => playing = false;
        /// <summary>
        /// This stub does nothing, so a one-shot is neither heard nor kept, unlike Unity, which
        /// plays the clip through the source.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot) { }
    }

    public class ParticleSystem : Component
    {
        float duration = 5f;
        public bool isPlaying { get; private set; }
        public MainModule main => new MainModule(this);
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) => this.system = system;
            public float duration { get => system.duration; set => system.duration = value; }
        }
    }
}
