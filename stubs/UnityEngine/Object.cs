// Plain stand-in of the Unity engine (its old API): objects, components, behaviours and the frame step that
// the engine runs. Only the members that the game's scripts and the example call; no game logic.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // As in the engine, a destroyed object tests false.
        public static implicit operator bool(Object o) { return o is not null && !o.destroyed; }

        public static void Destroy(Object o)
        {
            if (!o) return;
            o.destroyed = true;
            GameObject go = o as GameObject;
            if (go == null) return;
            Engine.objects.Remove(go);
            foreach (Transform child in go.transform) Destroy(child.gameObject);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour) Engine.Call(c, "OnDestroy");
            }
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.objects)
            {
                if (type.IsInstanceOfType(go)) found.Add(go);
                found.AddRange(go.components.FindAll(type.IsInstanceOfType));
            }
            return found.ToArray();
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] found = FindObjectsOfType(type);
            return found.Length > 0 ? found[0] : null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public int layer;
        // The old API's own flag: a child keeps its own, whatever its parent's.
        public bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }
        public Transform transform { get { return (Transform)components[0]; } }
        public Animation animation { get { return (Animation)GetComponent(typeof(Animation)); } }
        public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }
        public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (Transform child in transform) child.gameObject.SetActiveRecursively(state);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name { get { return gameObject.name; } }
        public Transform transform { get { return gameObject.transform; } }
        public Animation animation { get { return gameObject.animation; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public Camera camera { get { return (Camera)GetComponent(typeof(Camera)); } }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
    }

    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> _children = new List<Transform>();
        Transform _parent;
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (_parent != null) _parent._children.Remove(this);
                _parent = value;
                if (value != null) value._children.Add(this);
            }
        }

        public IEnumerator GetEnumerator() { return _children.GetEnumerator(); }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        // Runs the routine at once up to its first yield; the frame step resumes it.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(routine, this);
            coroutine.Resume();
            if (!coroutine.done) Engine.coroutines.Add(coroutine);
            return coroutine;
        }
    }

    public sealed class Coroutine
    {
        readonly IEnumerator _routine;
        internal readonly MonoBehaviour owner;
        internal bool done;
        int _frame;
        float _resumeAt;

        internal Coroutine(IEnumerator routine, MonoBehaviour owner) { _routine = routine; this.owner = owner; }

        // null and WaitForEndOfFrame wait for the next frame, WaitForSeconds for its time, a Coroutine for its end.
        internal bool Ready()
        {
            Coroutine inner = _routine.Current as Coroutine;
            if (inner != null) return inner.done;
            return Engine.frame > _frame && Time.time >= _resumeAt - 0.0001f;
        }

        internal void Resume()
        {
            done = !_routine.MoveNext();
            WaitForSeconds wait = done ? null : _routine.Current as WaitForSeconds;
            _frame = Engine.frame;
            _resumeAt = wait != null ? Time.time + wait.seconds : 0;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    // The engine's frame step, which the host calls with each frame's touches and keys. Like a scene load it
    // first calls Awake on every new behaviour, then Start; then Update on the active ones, then it resumes
    // the coroutines, then time and the playing animations move on.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;

        public static void Step(float deltaTime, Touch[] touches, params KeyCode[] keys)
        {
            frame++;
            Input.touches = touches;
            Input.keys = keys;
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in objects) foreach (Component c in go.components) if (c is MonoBehaviour b) behaviours.Add(b);

            foreach (MonoBehaviour b in behaviours) if (!b.awoken && b) { b.awoken = true; Call(b, "Awake"); }
            foreach (MonoBehaviour b in behaviours)
                if (!b.started && b)
                {
                    b.started = true;
                    IEnumerator routine = Call(b, "Start") as IEnumerator;
                    if (routine != null) b.StartCoroutine(routine);
                }
            foreach (MonoBehaviour b in behaviours) if (b && b.gameObject.active) Call(b, "Update");
            foreach (Coroutine c in coroutines.ToArray()) if (!c.done && c.owner && c.Ready()) c.Resume();
            coroutines.RemoveAll(c => c.done || !c.owner);

            Time.time += deltaTime;
            Time.fixedTime = Time.time;
            foreach (GameObject go in objects) if (go.animation) go.animation.Advance(deltaTime);
        }

        // A scene load: every object of the old scene is destroyed.
        public static void Clear()
        {
            foreach (GameObject go in objects.ToArray()) Object.Destroy(go);
            coroutines.Clear();
        }

        // Awake, Start, Update and OnDestroy are found by name, public or not, as the engine does.
        internal static object Call(Component c, string method)
        {
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            return m == null ? null : m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
