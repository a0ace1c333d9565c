// Stand-in for the Unity engine: math, assets and the components that the scripts use. Each
// component's ToString tells what it holds; sounds, animations and texts print a line.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 right => new Vector3(1, 0);
        public static Vector3 down => new Vector3(0, -1);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)Math.Sqrt(sqrMagnitude);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        // Approximate, as in the engine.
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode();

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 toTarget = target - current;
            float distance = toTarget.magnitude;
            return distance <= maxDistanceDelta ? target : current + toTarget / distance * maxDistanceDelta;
        }

        public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public static Quaternion identity => new Quaternion { w = 1 };

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float half = angle * Mathf.Deg2Rad / 2;
            Vector3 v = axis / axis.magnitude * Mathf.Sin(half);
            return new Quaternion { x = v.x, y = v.y, z = v.z, w = Mathf.Cos(half) };
        }

        public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00}, {w:0.00})");
    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180 / Math.PI);
        public const float Deg2Rad = (float)(Math.PI / 180);

        public static float Min(float a, float b) => Math.Min(a, b);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    // Starts from the same seed each run, so that a session replays the same poses.
    public static class Random
    {
        static System.Random source = new System.Random(1);

        /// <summary>
        /// The result never reaches max, while Unity's float Range can return max itself.
        /// </summary>
        public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString() => FormattableString.Invariant($"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})");
    }

    // Assets: blank placeholders with a name.
    public class Sprite : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;

        // The active camera tagged MainCamera.
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public override string ToString() => FormattableString.Invariant($"Camera size {orthographicSize:0.00}");
    }

    public class Animator : Component
    {
        /// <summary>
        /// This only prints a line: no state machine runs, so no clip moves anything or fires
        /// animation events.
        /// </summary>
        public void SetTrigger(string trigger) => Engine.Log(name + " animation trigger " + trigger);
        public void Play(string stateName) => Engine.Log(name + " animation state " + stateName);
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
        public Material material;

        public override string ToString() => $"SpriteRenderer sprite {sprite} color {color} material {material}";
    }

    public class LineRenderer : Component
    {
        public Material material;
        Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => positions[index] = position;

        internal override Component Copy(GameObject owner)
        {
            LineRenderer copy = (LineRenderer)base.Copy(owner);
            copy.positions = (Vector3[])positions.Clone();
            return copy;
        }

        public override string ToString() => $"LineRenderer {string.Join(" to ", positions)} material {material}";
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Stop is called, while in Unity it turns false when a clip
            // that doesn't loop ends.
            isPlaying = true;
            Engine.Log("sound " + clip + " plays");
        }

        public void Stop()
        {
            isPlaying = false;
            Engine.Log("sound " + clip + " stops");
        }

        public void PlayOneShot(AudioClip oneShot) => Engine.Log("sound " + oneShot + " plays once");

        public override string ToString() => $"AudioSource {clip} {(isPlaying ? "playing" : "stopped")}";
    }

    public class ParticleSystem : Component
    {
        public float emissionRate;

        public override string ToString() => FormattableString.Invariant($"ParticleSystem emission rate {emissionRate}");
    }

    // A box of this size around the object's position.
    public class Collider2D : Component
    {
        public Vector3 size = new Vector3(1, 1);

        public override string ToString() => "Collider2D size " + size;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        string shown = "";

        public string text
        {
            get => shown;
            set
            {
                shown = value;
                // Unlike Unity's Text, every set prints a line, even when the value is unchanged.
                Engine.Log(name + " text " + value);
            }
        }

        public override string ToString() => "Text " + shown;
    }
}
