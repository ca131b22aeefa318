// Stand-in for UnityEngine's AssetBundle (Unity itself is not here): a bundle file is recognised, it yields no assets.
using System.IO;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        AssetBundle(string path) { name = Path.GetFileName(path); }

        public static AssetBundle CreateFromFile(string path)
        {
            return File.Exists(path) ? new AssetBundle(path) : null;
        }

        public Object mainAsset { get { return null; } }

        public bool Contains(string name) { return false; }

        public Object Load(string name) { return null; }

        public Object Load(string name, System.Type type) { return null; }

        public Object[] LoadAll() { return new Object[0]; }

        public void Unload(bool unloadAllLoadedObjects) { m_destroyed = true; }
    }
}
