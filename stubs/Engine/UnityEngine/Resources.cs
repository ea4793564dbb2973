// Stands in for UnityEngine.Resources: text files under <output>/Resources load as TextAssets, art as blank placeholders, test-registered prefabs as themselves; anything else is null.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.U2D;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        private static readonly Dictionary<(Type, string), Object> placeholders = new Dictionary<(Type, string), Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (registered.TryGetValue(path, out Object asset))
                return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;

            if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(TextAsset))
            {
                string file = FindFile(path);
                if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                return null;
            }

            // the art is not in the repository: a blank asset of the asked type stands in for it
            if (systemTypeInstance == typeof(Sprite) || systemTypeInstance == typeof(SpriteAtlas)
                || systemTypeInstance == typeof(AudioClip) || systemTypeInstance == typeof(Material))
            {
                if (!placeholders.TryGetValue((systemTypeInstance, path), out Object blank))
                {
                    blank = (Object)Activator.CreateInstance(systemTypeInstance, true);
                    blank.name = Path.GetFileName(path);
                    placeholders[(systemTypeInstance, path)] = blank;
                }
                return blank;
            }
            return null;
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
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go)
            {
                go.isAsset = true;
                if (go.transform.parent != null) go.transform.SetParent(null, false);
                Frame.RemoveRoot(go);
            }
            registered[path] = asset;
        }

        internal static void ClearRegistered()
        {
            registered.Clear();
        }
    }
}
