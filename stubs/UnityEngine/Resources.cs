// Stand-in for Unity's Resources (the engine is not rebuilt): no assets are built into the program,
// so Load finds only text assets: a TextAsset where <dataPath>/Resources/<path>.(txt|bytes|json|xml|csv)
// exists, else null. FindObjectsOfTypeAll lists the scene's objects, inactive ones included.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] s_extensions = { ".txt", ".bytes", ".json", ".xml", ".csv" };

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
            if (string.IsNullOrEmpty(path) || !systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                return null;
            }
            string basePath = Path.Combine(Application.dataPath, "Resources", path);
            foreach (string ext in s_extensions)
            {
                if (File.Exists(basePath + ext))
                {
                    TextAsset asset = new TextAsset(File.ReadAllBytes(basePath + ext));
                    asset.name = Path.GetFileName(path);
                    return asset;
                }
            }
            return null;
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return Player.FindObjects(type, true).ToArray();
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Player.FindObjects(typeof(T), true).ConvertAll(o => (T)o).ToArray();
        }

        // Nothing is loaded, so nothing is unloaded.
        public static void UnloadUnusedAssets()
        {
        }
    }
}
