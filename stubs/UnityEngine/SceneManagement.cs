// Stand-in for Unity's scene loading: the host registers how each scene is built, since the
// editor's scene files are not here.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        public static void AddScene(string name, Action build) => builders[name] = build;

        /// <summary>Every scene object goes, then the named scene is built; an unknown name changes nothing.</summary>
        internal static void Load(string name)
        {
            if (!builders.TryGetValue(name, out Action build))
            {
                Debug.Log($"Level '{name}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject o in Engine.objects.ToArray())
                o.DestroyNow();
            Engine.coroutines.Clear();
            Engine.destroys.Clear();
            Physics2D.contacts.Clear();
            Application.loadedLevelName = name;
            build();
        }
    }
}
