// Stand-in for the Unity player loop (not Unity itself): it holds the scene's objects, wakes and
// starts their scripts and runs frames of 1/60 s: Start, Update, coroutines, LateUpdate, audio
// filters, end-of-frame coroutines, then any scene load. The host program drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        internal static List<GameObject> roots = new List<GameObject>();
        internal static bool building;
        private static Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Drops every object and setting, as a new start of the program would.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray())
            {
                Object.Destroy(go);
            }
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
            AudioSettings.Reset(new AudioConfiguration());
            Microphone.Reset();
            SceneManager.Reset();
        }

        /// <summary>A prefab is an asset: it is kept out of the scene and only copied.</summary>
        public static GameObject Prefab(GameObject go)
        {
            roots.Remove(go);
            go.prefab = true;
            return go;
        }

        public static void Run(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / FrameTime); i > 0; i--)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            Time.Advance();
            Input.Advance();
            for (bool again = true; again;)
            {
                again = false;
                foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
                {
                    if (!Live(b)) continue;
                    b.started = again = true;
                    Send(b, "Start");
                }
            }
            Broadcast("Update");
            foreach (MonoBehaviour b in Behaviours()) b.ResumeCoroutines(false);
            Broadcast("LateUpdate");
            AudioSource.Mix();
            foreach (MonoBehaviour b in Behaviours()) b.ResumeCoroutines(true);
            SceneManager.FinishLoading();
        }

        /// <summary>A script deactivated or destroyed earlier in the frame is skipped.</summary>
        private static bool Live(MonoBehaviour b)
        {
            return b && b.gameObject.activeInHierarchy;
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
            {
                if (Live(b)) Send(b, message);
            }
        }

        /// <summary>Every awake script on an active object, in hierarchy order.</summary>
        internal static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in roots.ToArray())
            {
                Collect(go, list);
            }
            return list;
        }

        private static void Collect(GameObject go, List<MonoBehaviour> list)
        {
            if (!go.activeSelf) return;
            list.AddRange(go.components.OfType<MonoBehaviour>().Where(b => b.awoken));
            foreach (Transform child in go.transform.children.ToArray())
            {
                Collect(child.gameObject, list);
            }
        }

        internal static IEnumerable<GameObject> AllActive()
        {
            return Resources.FindObjectsOfTypeAll<GameObject>().Where(g => g.activeInHierarchy).ToList();
        }

        internal static IEnumerable<GameObject> Descendants(GameObject go)
        {
            return new[] { go }.Concat(go.transform.children.ToArray().SelectMany(t => Descendants(t.gameObject)));
        }

        /// <summary>Runs Awake on the scripts of an object that has become active, then its children.</summary>
        internal static void Wake(GameObject go)
        {
            if (building || !go.activeInHierarchy) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!b.awoken && go.activeInHierarchy && b)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Wake(child.gameObject);
            }
        }

        /// <summary>A deactivated object's coroutines stop, as Unity's do.</summary>
        internal static void Sleep(GameObject go)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>())
            {
                b.routines.Clear();
            }
            foreach (Transform child in go.transform.children)
            {
                Sleep(child.gameObject);
            }
        }

        internal static MethodInfo Find(Type type, string name, int parameters)
        {
            if (!messages.TryGetValue((type, name, parameters), out MethodInfo method))
            {
                for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                }
                messages[(type, name, parameters)] = method;
            }
            return method;
        }

        /// <summary>Calls a message by name, public or private, on the script's class or a base class.</summary>
        internal static object Send(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo method = Find(b.GetType(), name, args.Length);
            if (method == null) return null;
            try
            {
                return method.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }
}
