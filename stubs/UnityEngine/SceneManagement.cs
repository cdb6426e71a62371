// Stand-in for Unity's scene manager (not Unity itself): the host adds one builder per build
// index, as Unity's scene files; a load happens at the end of the frame: every object not kept by
// DontDestroyOnLoad goes, the builder runs, the new objects wake and sceneLoaded is raised.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
    }

    public static class SceneManager
    {
        private static List<Action> builders = new List<Action>();
        private static int pending = -1;
        private static AsyncOperation operation;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Host side: the builder of the next build index.</summary>
        public static void AddScene(Action builder) => builders.Add(builder);

        public static void LoadScene(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
            operation = null;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LoadScene(sceneBuildIndex);
            return operation = new AsyncOperation();
        }

        internal static void FinishLoading()
        {
            if (pending < 0) return;
            if (operation != null)
            {
                operation.progress = 0.9f;
                if (!operation.allowSceneActivation) return;
            }
            int index = pending;
            pending = -1;
            foreach (GameObject go in Engine.roots.Where(g => !g.dontDestroy).ToArray())
            {
                Object.Destroy(go);
            }
            Engine.building = true;
            try
            {
                builders[index]();
            }
            finally
            {
                Engine.building = false;
            }
            foreach (GameObject go in Engine.roots.ToArray())
            {
                Engine.Wake(go);
            }
            if (operation != null)
            {
                operation.progress = 1f;
                operation.isDone = true;
            }
            sceneLoaded?.Invoke(new Scene(), LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            pending = -1;
            sceneLoaded = null;
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
