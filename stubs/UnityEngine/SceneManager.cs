// Stand-in for Unity's SceneManager. There are no scene files: the host registers a builder under a
// scene's name, and a load, at the end of the frame, drops the old scene and runs that builder.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string active, pending;

        /// <summary>Host side: the builder makes the scene's objects.</summary>
        public static void RegisterScene(string name, Action builder) => builders[name] = builder;

        public static void LoadScene(string sceneName) => pending = sceneName;

        public static Scene GetActiveScene() => new Scene { name = active };

        internal static void LoadPending()
        {
            if (pending == null)
                return;
            active = pending;
            pending = null;
            PlayerLoop.StopAll();
            objects.Clear();
            builders[active]();
        }
    }
}
