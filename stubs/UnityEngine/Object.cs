// Stand-in for Unity's object model (not Unity itself): Object, GameObject, Component, Transform
// and MonoBehaviour with names, tags, active state, hierarchy, component look-up, Instantiate,
// Destroy and DontDestroyOnLoad. A destroyed object compares equal to null, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (!a || !b) return !a && !b;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object o)
        {
            return o is Object other ? this == other : o == null && !this;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Everything happens at once here: children go first, awake scripts get OnDestroy, and the
        /// object tests as null before Destroy returns. Unity only marks the object and destroys it
        /// after the current Update loop.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (!o) return;
            if (o is GameObject go)
            {
                go.transform.SetParent(null);
                Engine.roots.Remove(go);
                Engine.Sleep(go);
                foreach (Transform child in go.transform.children.ToArray())
                {
                    Destroy(child.gameObject);
                }
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour b && b.awoken) Engine.Send(b, "OnDestroy");
                    c.destroyed = true;
                }
            }
            else if (o is Component c)
            {
                // A script destroyed on its own gets no OnDestroy here, unlike Unity, which sends
                // it.
                c.gameObject.components.Remove(c);
                (c as MonoBehaviour)?.routines.Clear();
            }
            o.destroyed = true;
        }

        public static void DestroyObject(Object o)
        {
            Destroy(o);
        }

        public static void DontDestroyOnLoad(Object o)
        {
            ((o as Component)?.gameObject ?? (GameObject)o).dontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Clone(original, null);
        }

        /// <summary>
        /// The rotation is ignored here, since Transform has none. Unity gives the copy that
        /// rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Clone(original, position);
        }

        /// <summary>Copies the object, its children and its components' field values, then wakes the copy.</summary>
        private static T Clone<T>(T original, Vector3? position) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, map, null);
            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                // Every instance field is copied here, private and unserialized ones too, and
                // arrays and lists are copied by reference. Unity copies only serialized fields
                // and gives the copy its own arrays and lists.
                foreach (FieldInfo field in Fields(pair.Key.GetType()))
                {
                    object value = field.GetValue(pair.Key);
                    field.SetValue(pair.Value, value is Object o && map.ContainsKey(o) ? map[o] : value);
                }
            }
            Engine.Wake(copy);
            return (T)map[original];
        }

        private static GameObject Copy(GameObject source, Dictionary<Object, Object> map, Transform parent)
        {
            GameObject go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.tag = source.tag;
            go.active = source.active;
            go.transform.SetParent(parent);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType()));
            }
            foreach (Transform child in source.transform.children)
            {
                Copy(child.gameObject, map, go.transform);
            }
            return go;
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    yield return f;
                }
            }
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true, dontDestroy, prefab;
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] componentTypes)
        {
            this.name = name;
            transform = (Transform)Attach(componentTypes.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Engine.roots.Add(this);
            foreach (Type t in componentTypes.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(t);
            }
        }

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !destroyed && (transform.parent == null ? !prefab : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            // No OnEnable or OnDisable is sent here, while Unity sends them to the object's
            // scripts.
            if (value) Engine.Wake(this); else Engine.Sleep(this);
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        /// <summary>Adds a component; a script wakes at once when its object is active.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(r.type) == null) AddComponent(r.type);
            }
            Component c = Attach((Component)Activator.CreateInstance(type));
            Engine.Wake(this);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return components.OfType<T>().Concat(transform.children.Where(c => c.gameObject.activeSelf).SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public void SendMessage(string methodName, object value)
        {
            // A script without the method is skipped silently here. Unity's SendMessage, with its
            // default options, logs an error when nothing receives the message.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
            {
                Engine.Send(b, methodName, value);
            }
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that matches nothing gives null here. Unity throws when the tag is not defined
            // in its tag manager.
            return Engine.AllActive().FirstOrDefault(g => g.tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.AllActive().Where(g => g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }
    }

    /// <summary>World position is the parent's world position plus the local position.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        private Transform parentTransform;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Quaternion rotation => Quaternion.identity;

        public Vector3 position
        {
            // The parent's scale and rotation are not applied here, while Unity turns and scales
            // the local position by the parent's.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>Keeps the world position, as Unity's SetParent does by default.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (parent != null) parent.children.Remove(this); else Engine.roots.Remove(gameObject);
            parentTransform = newParent;
            if (parent != null) parent.children.Add(this); else if (!gameObject.prefab && !destroyed) Engine.roots.Add(gameObject);
            position = world;
        }

        public void Translate(Vector3 translation)
        {
            localPosition += translation;
        }
    }

    public class RectTransform : Transform
    {
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        public static void print(object message)
        {
            Debug.Log(message);
        }

        /// <summary>Runs the routine at once up to its first yield, as Unity does.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Begin(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return Begin((IEnumerator)Engine.Find(GetType(), methodName, 0).Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            routines.RemoveAll(r => r.name == methodName);
        }

        public void StopAllCoroutines()
        {
            routines.Clear();
        }

        private Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(routine, methodName);
            routines.Add(c);
            Step(c);
            return c;
        }

        private void Step(Coroutine c)
        {
            c.frame = Time.frameCount;
            try
            {
                if (c.routine.MoveNext())
                {
                    c.wait = c.routine.Current;
                    if (c.wait is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            routines.Remove(c);
        }

        /// <summary>Resumes the coroutines that are due: after Update, or at the end of the frame.</summary>
        internal void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in routines.ToArray())
            {
                if (!routines.Contains(c) || !gameObject.activeInHierarchy) continue;
                if (endOfFrame ? c.wait is WaitForEndOfFrame : !(c.wait is WaitForEndOfFrame) && c.frame != Time.frameCount && c.IsDue())
                {
                    Step(c);
                }
            }
        }
    }

    public sealed class Coroutine
    {
        internal readonly IEnumerator routine;
        internal readonly string name;
        internal object wait;
        internal float resumeAt;
        internal int frame;

        internal Coroutine(IEnumerator routine, string name)
        {
            this.routine = routine;
            this.name = name;
        }

        internal bool IsDue()
        {
            switch (wait)
            {
                case WaitForSeconds _: return Time.time >= resumeAt;
                case WaitUntil w: return w.predicate();
                // A yielded Coroutine resumes the next frame here, as does any other value not
                // listed above. Unity waits until a yielded coroutine has finished.
                default: return true;
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }
}
