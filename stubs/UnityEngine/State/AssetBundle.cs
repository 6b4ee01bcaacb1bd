// Stand-in for UnityEngine.AssetBundle: a loaded bundle file; what is asked of it comes back as a blank placeholder of the type asked.
using System;

namespace UnityEngine
{
    public partial class AssetBundle : Object
    {
        private byte[] m_Bytes;
        private bool m_Unloaded;

        private AssetBundle()
            : this(new byte[0])
        {
        }

        internal AssetBundle(byte[] bytes)
        {
            m_Bytes = bytes;
            name = "";
        }

        /// <summary>
        /// Always null, unlike Unity, which gives the bundle's main asset.
        /// </summary>
        public Object mainAsset { get { return null; } }

        public static AssetBundle CreateFromMemoryImmediate(byte[] binary)
        {
            return binary == null ? null : new AssetBundle(binary);
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            return CreateFromMemoryImmediate(binary);
        }

        public static AssetBundle CreateFromFile(string path)
        {
            return System.IO.File.Exists(path) ? new AssetBundle(System.IO.File.ReadAllBytes(path)) : null;
        }

        public static AssetBundle LoadFromFile(string path)
        {
            return CreateFromFile(path);
        }

        /// <summary>
        /// True for any name until Unload, and Load makes a placeholder for any name. Unity checks
        /// what the bundle holds.
        /// </summary>
        public bool Contains(string name)
        {
            return !m_Unloaded;
        }

        public Object Load(string name)
        {
            return Load(name, typeof(Object));
        }

        public Object Load(string name, Type type)
        {
            if (m_Unloaded) return null;
            Object asset = Placeholder(type);
            if (asset != null) asset.name = name;
            return asset;
        }

        public Object LoadAsset(string name, Type type)
        {
            return Load(name, type);
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return Load(name, typeof(T)) as T;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            m_Unloaded = true;
        }

        private static Object Placeholder(Type type)
        {
            if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(2, 2);
            if (type == typeof(Material)) return new Material(Shader.Find("Diffuse"));
            if (type == typeof(Mesh)) return new Mesh();
            if (type == typeof(AudioClip)) return new AudioClip();
            if (type == typeof(AnimationClip)) return new AnimationClip();
            return null;
        }
    }
}
