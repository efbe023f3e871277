// Stand-in for Unity's built-in components, assets, attributes and device services (UnityEngine):
// they keep what they are asked and play nothing. Animations advance their clocks with the frames.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string item) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// The attribute keeps nothing in this stub, so no component is added for it, whereas Unity
    /// adds the required component when the script is added.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    public class Texture : Object { }

    public sealed class Texture2D : Texture
    {
        readonly byte[] png;
        public Texture2D() : this(new byte[0]) { }
        internal Texture2D(byte[] png) { this.png = png; }
        public byte[] EncodeToPNG() { return png; }
    }

    public class RenderTexture : Texture { }
    public class Material : Object { public Texture mainTexture { get; set; } }
    public sealed class AudioClip : Object { }
    public class Sprite : Object { public Bounds bounds { get; set; } }
    public sealed class AssetBundleManifest : Object { public Hash128 GetAssetBundleHash(string name) { return new Hash128 { value = name }; } }

    public sealed class Caching
    {
        /// <summary>
        /// Always false in this stub, whereas Unity reports whether that bundle version is in its
        /// cache.
        /// </summary>
        public static bool IsVersionCached(string url, Hash128 hash) { return false; }
    }

    public sealed class SpriteRenderer : Component
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
    }

    public class Collider : Component { public bool enabled { get; set; } = true; }
    public sealed class BoxCollider : Collider { }

    public sealed class Camera : Behaviour
    {
        public static Camera main { get; set; }
        public float orthographicSize { get; set; } = 5f;
    }

    public sealed class ParticleSystem : Component
    {
        public int plays;
        public void Play() { plays++; }
    }

    public sealed class AudioListener : Behaviour { public static float volume { get; set; } = 1f; }

    public sealed class AudioSource : Behaviour
    {
        public static readonly List<AudioClip> played = new List<AudioClip>();
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { played.Add(clip); }
    }

    public class Animator : Behaviour
    {
        public string state;
        public void Play(string stateName) { state = stateName; }
    }

    public enum PlayMode { StopSameLayer, StopAll }

    public sealed class AnimationState
    {
        public string name { get; internal set; }
        public bool enabled { get; set; }
        public float length { get; set; } = 1f;
        public float time { get; set; }
    }

    /// <summary>Named clips; a played clip runs its length in frame time, then stops.</summary>
    public sealed class Animation : Behaviour
    {
        internal static readonly List<Animation> all = new List<Animation>();
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public Animation() { all.Add(this); }

        public AnimationState this[string name]
        {
            get
            {
                // An unknown name gets a new state here, whereas Unity's indexer returns null; so
                // Play below returns true for any name, where Unity returns false when there is no
                // such clip.
                if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState { name = name };
                return s;
            }
        }

        public bool Play(string name, PlayMode mode)
        {
            foreach (var s in states.Values) s.enabled = false;
            var state = this[name];
            state.enabled = true;
            state.time = 0f;
            return true;
        }

        internal static void Tick()
        {
            foreach (var a in all.Where(a => !a.destroyed))
                foreach (var s in a.states.Values.Where(s => s.enabled))
                {
                    s.time += Time.deltaTime;
                    if (s.time > s.length) s.enabled = false;
                }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
        readonly int frames;
        int elapsed;
        internal Action onDone;
        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get; set; }
        public float progress { get; set; }

        public AsyncOperation() { }

        /// <summary>An operation that takes the given number of frames (progress stops at 0.9 until activation is allowed).</summary>
        internal AsyncOperation(int frames)
        {
            this.frames = frames;
            pending.Add(this);
        }

        internal void Tick()
        {
            elapsed++;
            progress = Math.Min(0.9f, 0.9f * elapsed / frames);
            if (elapsed >= frames && allowSceneActivation)
            {
                progress = 1f;
                isDone = true;
                pending.Remove(this);
                onDone?.Invoke();
            }
        }
    }

    public sealed class GUI
    {
        public static readonly List<string> shown = new List<string>();
        /// <summary>The host clicks a button by its text for the next OnGUI.</summary>
        public static string click;
        public static bool Button(Rect position, string text)
        {
            shown.Add(text);
            if (click != text) return false;
            click = null;
            return true;
        }
    }

    public sealed class GUILayout
    {
        public static void Label(string text) { GUI.shown.Add(text); }
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

    public sealed class Handheld
    {
        public static readonly List<string> movies = new List<string>();
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode control, FullScreenMovieScalingMode scaling)
        {
            movies.Add(path);
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static readonly List<string> loaded = new List<string>();
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            loaded.Add(sceneName);
            // Loads no scene content: after ten frames the operation only removes the root objects
            // not kept, whereas Unity builds the new scene's objects.
            return new AsyncOperation(10) { onDone = Player.UnloadScene };
        }
    }
}
