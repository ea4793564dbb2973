// Stands in for UnityEngine.Resources: Load(path) gives the prefab a test registered at that path; Load<T>(path) a text file under
// <output>/Resources as a TextAsset, any other asset (art, sound: not in the repository) as a blank one of the asked type.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> registered = new Dictionary<string, GameObject>();

        // the game loads its prefabs this way
        public static Object Load(string path)
        {
            registered.TryGetValue(path, out GameObject prefab);
            return prefab;
        }

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                string file = FindFile(path);
                return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } as T;
            }
            T blank = (T)Activator.CreateInstance(typeof(T), true);
            blank.name = Path.GetFileName(path);
            return blank;
        }

        private static string FindFile(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
                if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full) && !f.EndsWith(".meta")) return f;
            return null;
        }

        /// <summary>Test-only: stands in for a prefab the editor would hold at this path. A registered GameObject leaves the scene (a prefab is not in it).</summary>
        public static void Register(string path, GameObject prefab)
        {
            prefab.isAsset = true;
            if (prefab.transform.parent != null) prefab.transform.SetParent(null, false);
            Frame.RemoveRoot(prefab);
            registered[path] = prefab;
        }

        internal static void ClearRegistered()
        {
            registered.Clear();
        }
    }
}
