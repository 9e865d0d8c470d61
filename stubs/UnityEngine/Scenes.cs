// Stand-in for the Unity engine (UnityEngine.SceneManagement and UnityEngine.Resources).
// Engine scenes are not written: SceneManager keeps a table of scene builders (scene name -> code that
// creates that scene's objects), which the host program fills. Resources reads the prefabs shipped as
// plain text under Resources/ beside the program; any other asset is a blank placeholder named after its path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<string, List<GameObject>> loaded = new Dictionary<string, List<GameObject>>();

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!builders.TryGetValue(sceneName, out var build)) throw new ArgumentException("Scene '" + sceneName + "' is not in the build");
            if (mode == LoadSceneMode.Single) foreach (var n in loaded.Keys.ToList()) UnloadSceneAsync(n);
            var objs = new List<GameObject>();
            var outer = PlayerLoop.scene_being_built;
            PlayerLoop.scene_being_built = objs;
            try { build(); }
            finally { PlayerLoop.scene_being_built = outer; }
            loaded[sceneName] = objs;
        }

        // the scene's objects are destroyed at the end of the frame
        public static void UnloadSceneAsync(string sceneName)
        {
            if (!loaded.Remove(sceneName, out var objs)) return;
            foreach (var g in objs) Object.Destroy(g);
        }

        internal static void unload_all() { loaded.Clear(); }
    }
}

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        static string folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => (T)load(path, typeof(T));

        // without a type: a prefab where one is shipped or the name says so, a material where the name says so
        public static Object Load(string path)
        {
            string last = Path.GetFileName(path);
            Type t = File.Exists(file_of(path)) || last.StartsWith("pf_") ? typeof(GameObject) : last.StartsWith("material") ? typeof(Material) : typeof(Sprite);
            return load(path, t);
        }

        public static void UnloadUnusedAssets() { cache.Clear(); }

        static string file_of(string path) => Path.Combine(folder, path + ".txt");

        static Object load(string path, Type type)
        {
            if (cache.TryGetValue((path, type), out var o)) return o;
            string last = Path.GetFileName(path);
            if (type == typeof(GameObject)) o = load_prefab(path, last);
            else { o = (Object)Activator.CreateInstance(type, true); o.name = last; }
            cache[(path, type)] = o;
            return o;
        }

        // a prefab in its plainest text form: a line per component of the prefab ("SpriteRenderer"),
        // or per child ("medal: SpriteRenderer"); '#' starts a comment
        static GameObject load_prefab(string path, string name)
        {
            var root = new GameObject(name, true);
            string file = file_of(path);
            if (!File.Exists(file)) return root;
            foreach (var raw in File.ReadAllLines(file))
            {
                string line = raw.Split('#')[0].Trim();
                if (line == "") continue;
                var target = root;
                int colon = line.IndexOf(':');
                if (colon >= 0)
                {
                    target = new GameObject(line.Substring(0, colon).Trim(), true);
                    target.transform.SetParent(root.transform);
                    line = line.Substring(colon + 1);
                }
                foreach (var type_name in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                    target.AddComponent(find_type(type_name));
            }
            return root;
        }

        static Type find_type(string name) =>
            AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t)))
                .FirstOrDefault(t => t != null) ?? throw new TypeLoadException("no component " + name);
    }
}
