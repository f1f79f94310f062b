// Stand-in for Unity's built-in components (UnityEngine): 2D physics with trigger messages and push-out,
// and the data-only parts (renderers, art, text, particles, audio, camera, canvas). Headless: nothing draws
// or sounds; the values are kept for the scripts and the host's screen.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;

        /// <summary>The world box (centre, half extents) that bounds the rotated and scaled collider.</summary>
        internal (Vector3 c, float hx, float hy) Box()
        {
            Vector3 s = transform.lossyScale;
            float hx = Mathf.Abs(size.x * s.x) / 2, hy = Mathf.Abs(size.y * s.y) / 2;
            double r = transform.eulerAngles.z * System.Math.PI / 180;
            float c = Mathf.Abs((float)System.Math.Cos(r)), n = Mathf.Abs((float)System.Math.Sin(r));
            return (transform.TransformPoint(offset), c * hx + n * hy, n * hx + c * hy);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    /// <summary>Moves the bodies by their velocity, then sends trigger messages for overlapping boxes.</summary>
    public static class Physics2D
    {
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step()
        {
            foreach (var rb in bodies.Where(b => b.gameObject.activeInHierarchy))
                rb.transform.position += (Vector3)(rb.velocity * Time.deltaTime);
            var live = colliders.OfType<BoxCollider2D>().Where(c => c.isActiveAndEnabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var a in live)
            {
                Rigidbody2D body = a.attachedRigidbody;
                if (body == null) continue;
                foreach (var b in live)
                {
                    if (a == b || (b.attachedRigidbody != null && (b.attachedRigidbody == body || now.Contains((b, a))))) continue;
                    var (ca, ax, ay) = a.Box();
                    var (cb, bx, by) = b.Box();
                    float ox = ax + bx - Mathf.Abs(ca.x - cb.x), oy = ay + by - Mathf.Abs(ca.y - cb.y);
                    if (ox <= 0 || oy <= 0) continue;
                    now.Add((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (!contacts.Contains((a, b)) && !contacts.Contains((b, a))) { Message(a, b, "OnTriggerEnter2D"); Message(b, a, "OnTriggerEnter2D"); }
                        continue;
                    }
                    // The moving body leaves along the shallower axis and loses that part of its velocity.
                    if (ox < oy)
                    {
                        body.transform.position += new Vector3(ca.x < cb.x ? -ox : ox, 0, 0);
                        body.velocity.x = 0;
                    }
                    else
                    {
                        body.transform.position += new Vector3(0, ca.y < cb.y ? -oy : oy, 0);
                        body.velocity.y = 0;
                    }
                }
            }
            foreach (var (a, b) in contacts)
                if (!now.Contains((a, b)) && !now.Contains((b, a)) && (a.isTrigger || b.isTrigger) && a.isActiveAndEnabled && b.isActiveAndEnabled)
                {
                    Message(a, b, "OnTriggerExit2D");
                    Message(b, a, "OnTriggerExit2D");
                }
            contacts = now;
        }

        static void Message(Collider2D self, Collider2D other, string name)
        {
            var targets = self.GetComponents<MonoBehaviour>().ToList();
            Rigidbody2D body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.AddRange(body.GetComponents<MonoBehaviour>());
            foreach (var mb in targets)
                if (mb.isActiveAndEnabled) Engine.Send(mb, name, other);
        }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { public Texture2D texture { get; internal set; } }
    public class Material : Object
    {
        public readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public void SetTexture(string name, Texture value) => textures[name] = value;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material mat;
        public Material material { get => mat ??= new Material(); set => mat = value; }
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
    public class MeshRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }
    public class LineRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
        public int fontSize;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public float startSpeed = 1, startSize = 1;
        public void Play() { }
        public void Stop() { }
    }

    public class AudioClip : Object { }
    public enum FFTWindow { BlackmanHarris }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float time;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; time = 0; }
        public void Stop() { isPlaying = false; time = 0; }
        /// <summary>Silence: the art is blank and there is no sound device.</summary>
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window) => System.Array.Clear(samples, 0, samples.Length);
        internal override void Tick() { if (isPlaying && enabled) time += Time.deltaTime; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }
}
