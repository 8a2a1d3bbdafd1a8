// A stand-in for the Unity engine: rendering, animation, sound and physics are not rebuilt. These
// components keep the values that the scripts set and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Material : Object { }

    public class AudioClip : Object
    {
        /// <summary>
        /// Always 0 here, where Unity gives the clip's length in seconds.
        /// </summary>
        public float length { get { return 0f; } }

        /// <summary>
        /// Unloads nothing and always reports success.
        /// </summary>
        public bool UnloadAudioData() { return true; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class AnimatorControllerParameter
    {
        public string name;
    }

    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, bool> Bools = new Dictionary<string, bool>();
        internal readonly List<string> Triggers = new List<string>();

        /// <summary>
        /// Lists only the names passed to SetBool so far, where Unity lists every parameter of the
        /// controller.
        /// </summary>
        public AnimatorControllerParameter[] parameters
        {
            get
            {
                var list = new List<AnimatorControllerParameter>();
                foreach (string key in Bools.Keys) list.Add(new AnimatorControllerParameter { name = key });
                return list.ToArray();
            }
        }

        public void SetBool(string name, bool value) { Bools[name] = value; }

        public void SetTrigger(string name) { Triggers.Add(name); }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Every source started since the host last asked, in order.</summary>
        public static readonly List<AudioSource> Started = new List<AudioSource>();

        public AudioClip clip;
        public bool loop;
        public float volume = 1f;

        public void Play()
        {
            Started.Add(this);
        }
    }

    /// <summary>Pixels that the scripts set and read; Apply draws nothing.</summary>
    public class Texture2D : Object
    {
        readonly Color[] _pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
        }

        public int width { get; }
        public int height { get; }

        public void SetPixel(int x, int y, Color color) { _pixels[x + y * width] = color; }

        public Color GetPixel(int x, int y) { return _pixels[x + y * width]; }

        public void Apply() { }
    }

    /// <summary>The global volume of the game's sound (0 mutes it).</summary>
    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
    }

    public class Canvas : Behaviour { }

    public class Collider2D : Behaviour { }
}
