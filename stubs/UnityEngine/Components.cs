// Stand-in for the game engine's components and assets (UnityEngine), written from what src/ calls.
// They keep the state that the game sets, for a run to read back; nothing is drawn, heard or solved.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Holds the parameters that the game sets; a trigger reads back as a set bool.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<int, bool> parameters = new Dictionary<int, bool>();

        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in name) { hash = (hash ^ c) * 16777619; }
                return hash;
            }
        }

        public void SetTrigger(int id) { parameters[id] = true; }
        public void SetBool(int id, bool value) { parameters[id] = value; }
        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }

        public bool GetBool(int id)
        {
            bool value;
            return parameters.TryGetValue(id, out value) && value;
        }

        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
    }

    /// <summary>Counts what is emitted and whether it plays.</summary>
    public class ParticleSystem : Component
    {
        public struct EmitParams
        {
            public float rotation { get; set; }
            public Color startColor { get; set; }
        }

        public bool isPlaying { get; private set; }
        public int particleCount { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { particleCount = 0; }
        public void Emit(int count) { particleCount += count; }
        public void Emit(EmitParams emitParams, int count) { particleCount += count; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        public int width { get; private set; }
        public int height { get; private set; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, name = texture.name };
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material(Shader shader) { }
    }

    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
        Static = 2
    }

    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    /// <summary>A Dynamic body pushed by an impulse moves each frame; a Static one stops.</summary>
    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        internal Vector2 velocity;

        /// <summary>The body's mass is 1.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.deltaTime;
        }

        internal void Simulate(float deltaTime)
        {
            if (bodyType != RigidbodyType2D.Dynamic) { velocity = Vector2.zero; }
            transform.position += (Vector3)(velocity * deltaTime);
        }
    }

    public class Collider2D : Behaviour { }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>Plays for the clip's length, or until stopped if it loops; a null clip plays nothing.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        bool playing;
        double startTime;

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Host.time - startTime < clip.length - 1e-6); }
        }

        public void Play()
        {
            playing = true;
            startTime = Host.time;
        }

        public void Stop() { playing = false; }
    }
}
