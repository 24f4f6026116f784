// Stand-in for the Unity engine's UnityEngine.SceneManagement: a scene is the builder the host
// registered for its build index. A load happens at the start of the next frame: the old scene's
// root objects are destroyed (DontDestroyOnLoad ones aside), then the builder runs.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Stand-in only: the host registers what a build index builds.</summary>
        public static void Register(int buildIndex, Action builder) { builders[buildIndex] = builder; }

        internal static void ClearEvents() { sceneLoaded = null; }

        public static void LoadScene(int sceneBuildIndex) { LoadSceneAsync(sceneBuildIndex); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation();
            Engine.nextFrame.Enqueue(() =>
            {
                Load(sceneBuildIndex);
                op.isDone = true;
            });
            return op;
        }

        /// <summary>Loads a scene at once (the host's first scene).</summary>
        public static void Load(int sceneBuildIndex)
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.transform.parent == null && !go.dontDestroy && !go.destroyed) go.DestroyTree();
            }
            builders[sceneBuildIndex]();
            sceneLoaded?.Invoke(new Scene { buildIndex = sceneBuildIndex }, LoadSceneMode.Single);
        }
    }
}
