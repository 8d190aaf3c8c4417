// A plain stand-in for the Unity engine, so that the game's scripts run outside Unity. It holds only the
// members that src/, the other stand-ins and the example call: nothing is drawn, there is no physics.
// Game time is simulated: Time.Advance, the one member of its own, runs the engine's frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>A destroyed object is inactive, leaves the scene and gets no more messages.</summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.SetActive(false);
                gameObject.destroyed = true;
                gameObject.components.ForEach(component => component.destroyed = true);
                GameObject.scene.Remove(gameObject);
            }
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || Gone(a) && Gone(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        static bool Gone(Object obj) => ReferenceEquals(obj, null) || obj.destroyed;
        public override bool Equals(object obj) => base.Equals(obj);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            scene.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Objects turned off get OnDisable; behaviours that are on for the first time get Awake.</summary>
        public void SetActive(bool value)
        {
            var wasOn = Tree().Where(g => g.activeInHierarchy).ToList();
            active = value;
            foreach (var g in wasOn.Where(g => !g.activeInHierarchy)) g.SendMessage("OnDisable");
            foreach (var g in Tree().Where(g => g.activeInHierarchy)) g.Wake();
        }

        IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(child => child.gameObject.Tree()));

        void Wake()
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().Where(b => !b.awake).ToList())
            {
                behaviour.awake = true;
                behaviour.Call("Awake");
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (activeInHierarchy) Wake();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Calls the method of that name, public or private, on each of this object's behaviours.</summary>
        public void SendMessage(string methodName)
        {
            if (!destroyed) components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Call(methodName));
        }

        public static GameObject Find(string name) => scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        /// <summary>Relative to the parent; there is no rotation or scale.</summary>
        public Vector3 localPosition;

        /// <summary>As in Unity, the object keeps its position in the world when its parent is set.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : Shift(parent.position, localPosition, 1);
            set => localPosition = parent == null ? value : Shift(value, parent.position, -1);
        }

        static Vector3 Shift(Vector3 a, Vector3 b, float sign) => new Vector3(a.x + sign * b.x, a.y + sign * b.y, a.z + sign * b.z);

        /// <summary>The direct children.</summary>
        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Runs the coroutine at once up to its first yield; the engine's frames run the rest.</summary>
        public void StartCoroutine(IEnumerator routine) => Time.Step(new Time.Routine { owner = this, body = routine });

        internal void Call(string methodName)
        {
            var key = (GetType(), methodName);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer
    {
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0, 1);
        public static Color white => new Color(1, 1, 1, 1);
        public override string ToString() => FormattableString.Invariant($"RGBA({r:F2}, {g:F2}, {b:F2}, {a:F2})");
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public static class Mathf
    {
        public static int Abs(int value) => Math.Abs(value);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        static int frame;
        static readonly List<Routine> routines = new List<Routine>();

        public static float deltaTime => 1f / 20;
        public static float time => frame * deltaTime;

        /// <summary>
        /// The stand-in's own member: runs the engine's frames for that much game time, at least one frame.
        /// In each frame: Start for the behaviours of active objects that have not started, then input (the
        /// mouse events, in the first frame only), then Update, then the coroutines whose wait is over.
        /// </summary>
        public static void Advance(float seconds, Action input = null)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / deltaTime));
            for (int i = 0; i < frames; i++, frame++)
            {
                var behaviours = GameObject.scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
                foreach (var b in behaviours.Where(b => !b.started && On(b)))
                {
                    b.started = true;
                    b.Call("Start");
                }
                if (i == 0) input?.Invoke();
                foreach (var b in behaviours.Where(b => b.started && On(b))) b.Call("Update");
                foreach (var routine in routines.Where(r => r.resumeFrame <= frame).ToList()) Step(routine);
            }
        }

        static bool On(MonoBehaviour behaviour) => !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int resumeFrame;
        }

        /// <summary>`yield return null` goes on in the next frame, WaitForSeconds after that much game time.</summary>
        internal static void Step(Routine routine)
        {
            routines.Remove(routine);
            if (routine.owner.destroyed || !routine.body.MoveNext()) return;
            var wait = routine.body.Current as WaitForSeconds;
            routine.resumeFrame = frame + (wait == null ? 1 : Math.Max(1, (int)Math.Ceiling(wait.seconds / deltaTime - 0.001)));
            routines.Add(routine);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
    }
}
