// Stand-in for Unity 4's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): a plain stand-in that lets the game's scripts run, written from their calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each component here has its own name, null until set, whereas Unity's Component.name reads
    /// and writes the name of its GameObject.
    /// </summary>
    public class Object
    {
        static int lastId;
        internal readonly int id = ++lastId;
        internal bool destroyed;

        public string name { get; set; }

        internal virtual bool IsDestroyed { get { return destroyed; } }

        internal static bool Alive(Object o)
        {
            return (object)o != null && !o.IsDestroyed;
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            if (!Alive(a) || !Alive(b))
            {
                return Alive(a) == Alive(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return Alive(o);
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.ScheduleDestroy(obj, t);
        }

        public static Object Instantiate(Object original)
        {
            // The cast throws when a component is passed in, whereas Unity's Instantiate also
            // takes a component, clones its whole GameObject and returns the copied component.
            return Engine.Clone((GameObject)original, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone((GameObject)original, position, rotation);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            Add(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        internal void Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                {
                    return (T)c;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.children.Count; i++)
            {
                found = transform.children[i].gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T));
            Add(component);
            Engine.Send(component, "Awake");
            return component;
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                Engine.Send(c, methodName, value);
            }
        }

        public static GameObject Find(string name)
        {
            // Names are matched whole here, so a name with a slash is never read as a path,
            // whereas Unity's Find walks the hierarchy along such a path and skips inactive
            // objects.
            return Engine.objects.Find(o => o.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that no object carries gives null here, and FindGameObjectsWithTag gives an
            // empty array, whereas Unity throws for a tag that is not defined in the project.
            return Engine.objects.Find(o => o.tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.FindAll(o => o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        internal override bool IsDestroyed
        {
            get { return destroyed || gameObject.destroyed; }
        }

        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return gameObject.GetComponentInChildren<T>();
        }

        internal Component Copy()
        {
            Component copy = (Component)MemberwiseClone();
            copy.Copied();
            return copy;
        }

        /// <summary>Gives a fresh copy its own state where a field copy would share it.</summary>
        internal virtual void Copied()
        {
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal List<Timer> timers = new List<Timer>();

        internal class Timer
        {
            public double due;
            public int frame;
            public string method;
            public IEnumerator routine;
        }

        internal override void Copied()
        {
            started = false;
            timers = new List<Timer>();
        }

        public void Invoke(string methodName, float time)
        {
            timers.Add(new Timer { due = Engine.now + time, method = methodName });
        }

        public void CancelInvoke(string methodName)
        {
            timers.RemoveAll(timer => timer.method == methodName);
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Step(new Timer { routine = routine });
        }

        /// <summary>Runs a coroutine to its next yield and waits as that yield asks.</summary>
        internal void Step(Timer timer)
        {
            timers.Remove(timer);
            if (!timer.routine.MoveNext())
            {
                return;
            }
            WaitForSeconds wait = timer.routine.Current as WaitForSeconds;
            timer.due = Engine.now + (wait == null ? 0 : wait.seconds);
            timer.frame = Engine.frameCount;
            timers.Add(timer);
        }

        internal void RunTimers()
        {
            foreach (Timer timer in timers.ToArray())
            {
                if (!this || timer.due > Engine.now || timer.frame == Engine.frameCount)
                {
                    continue;
                }
                if (timer.routine != null)
                {
                    Step(timer);
                }
                else
                {
                    timers.Remove(timer);
                    Engine.Send(this, timer.method);
                }
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // A parent's scale plays no part in the world position here, unlike Unity, where a
            // parent's scale stretches its children's local positions.
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>Setting the parent keeps the world pose, as Unity does.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                SetParent(value);
                position = p;
                rotation = r;
            }
        }

        internal void SetParent(Transform value)
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = value;
            if (value != null)
            {
                value.children.Add(this);
            }
        }

        public Transform FindChild(string name)
        {
            return children.Find(c => c.gameObject.name == name);
        }

        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void RotateAroundLocal(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);
        }
    }
}
