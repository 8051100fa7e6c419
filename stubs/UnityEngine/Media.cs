// Stand-in for Unity's API (UnityEngine), written for this project from the game's call sites.
// It is not Unity: audio, textures, meshes, materials and drawing hold their values and draw or play nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AudioRolloffMode
    {
        Logarithmic,
        Linear
    }

    /// <summary>A sound; placeholders are silent and 0 seconds long.</summary>
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    /// <summary>The ear of the scene; only the global volume is kept.</summary>
    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    /// <summary>
    /// A sound player that plays nothing. It keeps its settings and a play state; since no time
    /// passes for the sound, a clip counts as playing only while looping or while time is before
    /// its end (a 0-second placeholder is finished at once).
    /// </summary>
    public class AudioSource : Behaviour
    {
        private bool playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public float time { get; set; }
        public float pan { get; set; }
        public float panLevel { get; set; } = 1f;
        public float spread { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public int priority { get; set; } = 128;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool bypassEffects { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public AudioRolloffMode rolloffMode { get; set; }

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || time < clip.length); }
        }

        public void Play()
        {
            playing = true;
            time = 0f;
        }

        public void Pause()
        {
            playing = false;
        }

        public void Stop()
        {
            playing = false;
            time = 0f;
        }
    }

    /// <summary>A shader; here only a name.</summary>
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        /// <summary>The shader of this name (one named object per name).</summary>
        public static Shader Find(string name)
        {
            if (name == null)
                return null;
            Shader s;
            if (!shaders.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                shaders[name] = s;
            }
            return s;
        }
    }

    /// <summary>A texture; only its size is kept.</summary>
    public class Texture : Object
    {
        /// <summary>Stand-in setting (not Unity API): side in pixels of the blank placeholder textures.</summary>
        public static int PlaceholderSize = 1024;

        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    /// <summary>A blank 2D texture of a given size.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>A material: its shader, a colour and textures by property name.</summary>
    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        /// <summary>Stand-in record (not Unity API): how many times SetPass was called on any material.</summary>
        public static int PassCount;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }

        public void SetColor(string propertyName, Color color)
        {
            colors[propertyName] = color;
        }

        public void SetTexture(string propertyName, Texture texture)
        {
            textures[propertyName] = texture;
        }

        /// <summary>Makes this material current for the next draws; always succeeds.</summary>
        public bool SetPass(int pass)
        {
            PassCount++;
            return true;
        }
    }

    /// <summary>Mesh data holders: vertices, uv and triangles. Like Unity, uv hands out and takes copies.</summary>
    public class Mesh : Object
    {
        private Vector2[] uvs = new Vector2[0];
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
        public int[] triangles { get; set; } = new int[0];
    }

    /// <summary>
    /// Immediate-mode matrix state. The modelview matrix and its push/pop stack are real; nothing is drawn.
    /// </summary>
    public static class GL
    {
        private static readonly Stack<Matrix4x4> stack = new Stack<Matrix4x4>();

        public static Matrix4x4 modelview { get; set; } = Matrix4x4.identity;

        public static void PushMatrix()
        {
            stack.Push(modelview);
        }

        public static void PopMatrix()
        {
            if (stack.Count == 0)
            {
                Debug.LogError("GL.PopMatrix: matrix stack is empty");
                return;
            }
            modelview = stack.Pop();
        }

        public static void LoadIdentity()
        {
            modelview = Matrix4x4.identity;
        }

        /// <summary>Stand-in hook (not Unity API): empties the stack and resets the matrix.</summary>
        public static void ResetState()
        {
            stack.Clear();
            modelview = Matrix4x4.identity;
        }
    }

    /// <summary>Drawing: only counted, nothing is drawn.</summary>
    public static class Graphics
    {
        /// <summary>Stand-in record (not Unity API): draws since the host last reset it.</summary>
        public static int DrawCount;

        /// <summary>Stand-in record (not Unity API): the matrix of the last draw.</summary>
        public static Matrix4x4 LastDrawMatrix = Matrix4x4.identity;

        public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix)
        {
            DrawCount++;
            LastDrawMatrix = matrix;
        }
    }

    /// <summary>Editor gizmos: the colour is kept, nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
