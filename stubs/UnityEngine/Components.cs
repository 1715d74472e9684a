// Stand-in for Unity 4's built-in components (Camera, renderers, audio, Animator, colliders) and
// its 2D physics: trigger messages between circle colliders and the zero-direction casts the game
// uses. Nothing is drawn or heard; the components keep the state the scripts set.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The camera of the live object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                GameObject o = GameObject.FindGameObjectWithTag("MainCamera");
                return o == null ? null : o.GetComponent<Camera>();
            }
        }

        /// <summary>An orthographic view of Screen's size centred on the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float scale = 2 * orthographicSize / Screen.height;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * scale, c.y + (p.y - Screen.height / 2f) * scale, c.z + p.z);
        }

        /// <summary>Host side: where a world point shows on the screen.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float scale = 2 * orthographicSize / Screen.height;
            return new Vector3((p.x - c.x) / scale + Screen.width / 2f, (p.y - c.y) / scale + Screen.height / 2f, p.z - c.z);
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public string sortingLayerName = "Default";
        public int sortingOrder;

        internal override void Copied()
        {
            material = new Material { color = material.color };
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        Dictionary<int, Vector3> points = new Dictionary<int, Vector3>();

        internal override void Copied()
        {
            base.Copied();
            points = new Dictionary<int, Vector3>(points);
        }

        public void SetPosition(int index, Vector3 position)
        {
            points[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return points[index];
        }
    }

    public class ParticleEmitter : Component
    {
        public float maxEnergy = 1f;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        internal override void Copied()
        {
            parameters = new Dictionary<string, object>(parameters);
        }

        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.ContainsKey(name) && (bool)parameters[name]; }
    }

    /// <summary>A 3D collider: NGUI's buttons take their clicks through one.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();

        static List<CircleCollider2D> Colliders(int layerMask)
        {
            return Engine.objects.Where(o => (layerMask & (1 << o.layer)) != 0)
                .SelectMany(o => o.components).OfType<CircleCollider2D>().Where(c => c && c.enabled).ToList();
        }

        static bool Overlap(Vector2 point, float radius, CircleCollider2D c)
        {
            return Vector3.Distance(point, (Vector2)c.transform.position) <= radius + c.radius;
        }

        /// <summary>Sends OnTriggerEnter2D to both sides of each pair that began to overlap.</summary>
        internal static void Step()
        {
            List<CircleCollider2D> all = Colliders(~0);
            Vector3[] at = all.Select(c => c.transform.position).ToArray();
            HashSet<(CircleCollider2D, CircleCollider2D)> now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    float x = at[i].x - at[j].x, y = at[i].y - at[j].y, r = all[i].radius + all[j].radius;
                    if (x * x + y * y <= r * r)
                    {
                        now.Add((all[i], all[j]));
                    }
                }
            }
            foreach ((CircleCollider2D a, CircleCollider2D b) in now.Except(touching).ToArray())
            {
                a.gameObject.SendMessage("OnTriggerEnter2D", b);
                b.gameObject.SendMessage("OnTriggerEnter2D", a);
            }
            touching = now;
        }

        /// <summary>With the zero direction the game uses: the collider under the point, the
        /// nearest one where several hold it.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return new RaycastHit2D
            {
                collider = Colliders(layerMask).Where(c => Overlap(origin, 0, c))
                    .OrderBy(c => Vector3.Distance(origin, (Vector2)c.transform.position)).FirstOrDefault()
            };
        }

        /// <summary>With the zero direction the game uses: a collider the circle overlaps.</summary>
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            return new RaycastHit2D { collider = Colliders(layerMask).FirstOrDefault(c => Overlap(origin, radius, c)) };
        }
    }
}
