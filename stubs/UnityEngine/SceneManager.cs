// Stand-in for UnityEngine.SceneManagement. Engine scenes are not rebuilt: a scene is code that
// the host registers under the scene's name. Loads happen at the end of the frame; a single load
// destroys every object not kept by DontDestroyOnLoad.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name;
        public bool isLoaded => SceneManager.Loaded.Contains(name);
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        private static readonly List<(string name, LoadSceneMode mode)> Pending = new List<(string, LoadSceneMode)>();
        internal static readonly List<string> Loaded = new List<string>();
        private static string _active;

        /// <summary>Host: the code that builds the scene of that name.</summary>
        public static void Register(string name, Action build) => Builders[name] = build;

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Pending.Add((sceneName, mode));

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LoadScene(sceneName, mode);
            // This operation has no isDone, progress or completion event, unlike Unity's.
            return new AsyncOperation();
        }

        public static Scene GetSceneByName(string name) => new Scene { name = name };

        public static Scene GetActiveScene() => new Scene { name = _active };

        internal static void LoadPending()
        {
            while (Pending.Count > 0)
            {
                var (name, mode) = Pending[0];
                Pending.RemoveAt(0);
                Load(name, mode);
            }
        }

        private static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in Lifecycle.Objects.Where(o => !o.transform.parent && !o.keep).ToList()) Lifecycle.DestroyNow(go);
                Loaded.Clear();
                _active = name;
            }

            var before = Lifecycle.Objects.ToList();
            Lifecycle.Suspended++;
            try
            {
                // A name never registered throws KeyNotFoundException here, whereas Unity logs an
                // error and loads nothing.
                Builders[name]();
            }
            finally
            {
                Lifecycle.Suspended--;
            }

            Loaded.Add(name);
            var built = Lifecycle.Objects.Except(before).ToList();
            Cloner.Deserialized(built);
            foreach (var root in built.Where(o => !o.transform.parent)) Lifecycle.Refresh(root);
        }

        internal static void Clear()
        {
            Pending.Clear();
            Loaded.Clear();
            Builders.Clear();
            _active = null;
        }
    }
}
