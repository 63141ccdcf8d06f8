// Stand-in for the Unity engine (UnityEngine): renderers, sprites, textures, audio, animator, curves, WWW, RectOffset.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public int width, height;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    // Placeholder art is `new Sprite { name = ... }`; Sprite.Create makes one from a texture.
    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;

        /// <summary>
        /// The pivot argument is ignored in this stub, unlike Unity, which stores it as the
        /// sprite's pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class RectOffset
    {
        public int left, right, top, bottom;

        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left; this.right = right; this.top = top; this.bottom = bottom;
        }
    }

    public class AudioClip : Object { }

    // No sound is made: each Play/PlayOneShot is recorded in EngineHost.SoundsPlayed.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (clip == null) return;
            isPlaying = true;
            EngineHost.SoundsPlayed.Add(clip.name);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null) EngineHost.SoundsPlayed.Add(oneShot.name);
        }

        public void Stop() { isPlaying = false; }
    }

    /// <summary>
    /// An empty struct in this stub, unlike Unity's, which carries the state's hash, length and
    /// normalized time.
    /// </summary>
    public struct AnimatorStateInfo { }

    public class ScriptableObject : Object { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    // One state: it starts when the object is activated and ends once stateLength seconds passed,
    // calling its behaviours as the engine does. The host sets the behaviours and the length.
    public class Animator : Behaviour
    {
        public StateMachineBehaviour[] stateBehaviours = new StateMachineBehaviour[0];
        public float stateLength = 1f;
        private float elapsed;
        private bool inState;

        private void OnEnable()
        {
            elapsed = 0f;
            inState = true;
            foreach (StateMachineBehaviour b in stateBehaviours) b.OnStateEnter(this, new AnimatorStateInfo(), 0);
        }

        private void Update()
        {
            if (!inState) return;
            elapsed += Time.deltaTime;
            bool ended = elapsed >= stateLength;
            if (ended) inState = false;
            foreach (StateMachineBehaviour b in stateBehaviours)
            {
                if (ended) b.OnStateExit(this, new AnimatorStateInfo(), 0);
                else b.OnStateUpdate(this, new AnimatorStateInfo(), 0);
            }
        }
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    public class AnimationCurve
    {
        /// <summary>
        /// Unlike Unity, whose keys property returns a copy, this field is the curve's own array,
        /// so writing to an element changes the curve.
        /// </summary>
        public Keyframe[] keys;
        public int length { get { return keys.Length; } }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = (Keyframe[])keys.Clone();
            Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time));
        }

        // Cubic Hermite between the two keys around t, using their tangents; clamped outside.
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0f;
            if (t <= keys[0].time) return keys[0].value;
            int i = 1;
            while (i < keys.Length && keys[i].time < t) i++;
            if (i == keys.Length) return keys[i - 1].value;
            Keyframe k0 = keys[i - 1], k1 = keys[i];
            float dt = k1.time - k0.time;
            float s = (t - k0.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2 * s3 - 3 * s2 + 1) * k0.value + (s3 - 2 * s2 + s) * dt * k0.outTangent
                 + (-2 * s3 + 3 * s2) * k1.value + (s3 - s2) * dt * k1.inTangent;
        }
    }

    // Reads a file:// URL at once (no network); texture size comes from the PNG or JPEG header.
    public class WWW
    {
        public readonly string url;
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public WWW(string url)
        {
            this.url = url;
            if (!url.StartsWith("file://")) error = "Unsupported URL: " + url;
            else
            {
                try { bytes = File.ReadAllBytes(url.Substring("file://".Length)); }
                catch (Exception e) { error = e.Message; }
            }
            isDone = true;
        }

        // Unity hands back its 8x8 placeholder texture when the data is no image it can read.
        public Texture2D texture
        {
            get
            {
                byte[] b = bytes;
                if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
                    return new Texture2D(BigEndian(b, 16, 4), BigEndian(b, 20, 4));
                if (b.Length >= 4 && b[0] == 0xFF && b[1] == 0xD8)
                {
                    int i = 2;
                    while (i + 9 < b.Length && b[i] == 0xFF)
                    {
                        byte marker = b[i + 1];
                        if (marker == 0xC0 || marker == 0xC1 || marker == 0xC2)
                            return new Texture2D(BigEndian(b, i + 7, 2), BigEndian(b, i + 5, 2));
                        i += 2 + BigEndian(b, i + 2, 2);
                    }
                }
                return new Texture2D(8, 8);
            }
        }

        private static int BigEndian(byte[] b, int at, int count)
        {
            int n = 0;
            for (int k = 0; k < count; k++) n = (n << 8) | b[at + k];
            return n;
        }
    }
}
