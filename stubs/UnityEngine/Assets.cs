// Stand-in for the Unity engine: asset bundles. A bundle is a folder of placeholder files named as
// the assets in it; an asset's name is its file name without the last extension, as in Unity.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private string folder_;

        /// <summary>The bundle in the folder at path; null when there is none.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            return Directory.Exists(path) ? new AssetBundle { folder_ = path, name = Path.GetFileName(path) } : null;
        }

        public Object LoadAsset(string name, Type type)
        {
            if (destroyed_) { Debug.LogError("AssetBundle " + this.name + " is unloaded"); return null; }
            var file = Directory.GetFiles(folder_).FirstOrDefault(f => Path.GetFileName(f) == name || Path.GetFileNameWithoutExtension(f) == name);
            return file == null ? null : make(file, type);
        }
        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }

        public Object[] LoadAllAssets()
        {
            return Directory.GetFiles(folder_).OrderBy(f => f).Select(f => make(f, typeof(Object))).ToArray();
        }

        /// <summary>The request is done at the start of the next frame.</summary>
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            var r = new AssetBundleRequest { asset = LoadAsset(name, type) };
            FrameRunner.Post(r.finish);
            return r;
        }

        /// <summary>Loaded assets stay usable; the bundle loads nothing more.</summary>
        public void Unload(bool unloadAllLoadedObjects) { destroyed_ = true; }

        private static Object make(string file, Type type)
        {
            var name = Path.GetFileNameWithoutExtension(file);
            var ext = Path.GetExtension(file).ToLowerInvariant();
            Object o;
            if (type == typeof(GameObject) || ext == ".prefab") return PrefabSpec.load(file, name);
            if (type == typeof(Texture2D) || (type == typeof(Object) && (ext == ".png" || ext == ".jpg"))) o = new Texture2D(4, 4);
            else if (type == typeof(AudioClip) || (type == typeof(Object) && (ext == ".wav" || ext == ".ogg"))) o = new AudioClip { length = 1f };
            else o = new TextAsset(File.ReadAllBytes(file));
            if (!type.IsInstanceOfType(o)) return null;
            o.name = name;
            return o;
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert { }
}
