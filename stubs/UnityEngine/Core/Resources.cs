// Stands in for UnityEngine.Resources and TextAsset: loads files under <dataPath>/Resources.
//
// Prefab files (<name>.prefab) are plain text, one item per line, nested by indentation (spaces);
// a line starting with '#' is a comment.
//
//   object LoginPanel             a GameObject (the file has one root; a nested object is a child)
//     active false                object settings: active, tag, layer, and the local
//     tag Untagged                position x y z, rotation x y z (Euler degrees), scale x y z
//     layer 5
//     position 0 1.5 0
//     component UILabel           a component by simple or full type name
//       text Hello\nworld         <field> <value>: a field or settable property of the component
//       color 1 0.5 0 1           structs (vectors, quaternions, colors, rects): numbers by spaces
//       pivot Center              enums by name (flags as "A, B") or number
//       data.speed 3              a field of a [Serializable] class field
//       items[] first             appends to an array or List; items[2] sets element 2
//       target Panel/Button       a reference into this file: a path from the root ("." = root);
//                                 a path not in the file names a prefab under Resources;
//                                 a component-typed field takes that object's component
//       mainTexture Tex/Logo      art (Texture, Material, AudioClip, ...): a Resources path
//     object Panel                a child object
//
// A reference field of a script (or an element of one) the file leaves empty gets a blank
// placeholder object of its type (a GameObject and component outside the scene for a component
// type); a field line with no value ("      IsControlNode") keeps it empty (null), as an unset
// field in Unity. Loading gives an inactive template outside the scene; Instantiate makes live copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public partial class TextAsset : Object
    {
        byte[] m_Bytes;

        public TextAsset()
        {
            m_Bytes = new byte[0];
        }

        public TextAsset(string text)
        {
            m_Bytes = Encoding.UTF8.GetBytes(text ?? "");
        }

        internal TextAsset(byte[] bytes, string name)
        {
            m_Bytes = bytes;
            this.name = name;
        }

        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(m_Bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public byte[] bytes
        {
            get { return m_Bytes; }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public static partial class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly string[] s_TextExtensions = { ".txt", ".xml", ".bytes", ".json", ".csv", ".html", ".htm", ".yaml", ".fnt" };
        static readonly string[] s_ImageExtensions = { ".png", ".jpg", ".jpeg" };

        static string Root
        {
            get { return Path.Combine(Application.dataPath, "Resources"); }
        }

        internal static void ClearCache()
        {
            s_Cache.Clear();
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.FullName;
            Object cached;
            if (s_Cache.TryGetValue(key, out cached) && cached != null)
            {
                return cached;
            }
            Object loaded = null;
            string file = FindFile(path, systemTypeInstance);
            if (file != null)
            {
                loaded = LoadFile(file, systemTypeInstance);
            }
            if (loaded == null)
            {
                // A missing asset of a type that Placeholder accepts (a texture, material, clip,
                // ScriptableObject and the like) comes back as a blank named object and is cached,
                // where Unity's Load returns null; a GameObject, a component, a TextAsset or
                // Object itself still gives null.
                loaded = Placeholder(systemTypeInstance, path);
            }
            if (loaded != null)
            {
                s_Cache[key] = loaded;
            }
            return loaded;
        }

        public static Object[] LoadAll(string path)
        {
            return LoadAll(path, typeof(Object));
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            Object[] all = LoadAll(path, typeof(T));
            T[] result = new T[all.Length];
            for (int i = 0; i < all.Length; i++)
            {
                result[i] = (T)all[i];
            }
            return result;
        }

        // Every asset of the type in the folder and its subfolders.
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> found = new List<Object>();
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir))
            {
                return found.ToArray();
            }
            List<string> files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
            files.Sort(StringComparer.Ordinal);
            HashSet<string> seen = new HashSet<string>();
            foreach (string file in files)
            {
                if (file.EndsWith(".meta"))
                {
                    continue;
                }
                string rel = Path.GetRelativePath(Root, file).Replace('\\', '/');
                string assetPath = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
                if (!Fits(file, systemTypeInstance) || !seen.Add(assetPath))
                {
                    continue;
                }
                Object o = Load(assetPath, systemTypeInstance);
                if (o != null && systemTypeInstance.IsInstanceOfType(o))
                {
                    found.Add(o);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// Does nothing here, while Unity frees the asset; the object stays in s_Cache, so a later
        /// Load returns that same object.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            // Completes at once with nothing freed, while Unity's operation runs over later frames
            // and unloads assets that are no longer referenced.
            op.m_Done = true;
            return op;
        }

        // ---- files ----

        static string Kind(string file)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            if (ext == ".prefab")
            {
                return "prefab";
            }
            if (Array.IndexOf(s_TextExtensions, ext) >= 0)
            {
                return "text";
            }
            if (Array.IndexOf(s_ImageExtensions, ext) >= 0)
            {
                return "image";
            }
            return "other";
        }

        static bool Fits(string file, Type type)
        {
            switch (Kind(file))
            {
                case "prefab": return type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type);
                case "text": return type.IsAssignableFrom(typeof(TextAsset));
                case "image": return type.IsAssignableFrom(typeof(Texture2D));
                default: return type != typeof(Object) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject);
            }
        }

        static string FindFile(string path, Type type)
        {
            string full = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(full);
            string name = Path.GetFileName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string[] files = Directory.GetFiles(dir, name + ".*");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                if (Path.GetFileNameWithoutExtension(file) == name && !file.EndsWith(".meta") && Fits(file, type))
                {
                    return file;
                }
            }
            return null;
        }

        static Object LoadFile(string file, Type type)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Kind(file))
            {
                case "prefab":
                    GameObject go = PrefabReader.Read(file);
                    if (go != null && typeof(Component).IsAssignableFrom(type))
                    {
                        return go.GetComponent(type);
                    }
                    return go;
                case "text":
                    return new TextAsset(File.ReadAllBytes(file), name);
                case "image":
                    Texture2D tex = new Texture2D(2, 2);
                    tex.LoadImage(File.ReadAllBytes(file));
                    tex.name = name;
                    return tex;
                default:
                    return null;
            }
        }

        // A blank object of an art type (texture, clip, material, ...), named by its path.
        internal static Object Placeholder(Type type, string name)
        {
            if (type.IsAbstract || type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)
                || type == typeof(TextAsset) || !typeof(Object).IsAssignableFrom(type))
            {
                return null;
            }
            Object o = typeof(ScriptableObject).IsAssignableFrom(type)
                ? ScriptableObject.CreateInstance(type)
                : (Object)Serialization.NewInstance(type);
            o.name = name;
            o.m_Placeholder = true;
            return o;
        }
    }

    // Reads the prefab text format described at the top of this file.
    internal static class PrefabReader
    {
        class Line
        {
            public int number;
            public int indent;
            public string key;
            public string value;
            public readonly List<Line> children = new List<Line>();
        }

        class Pending
        {
            public Component component;
            public Line line;
        }

        static string s_File;

        internal static GameObject Read(string file)
        {
            s_File = file;
            Line top = new Line { indent = -1 };
            Stack<Line> stack = new Stack<Line>();
            stack.Push(top);
            string[] text = File.ReadAllLines(file);
            for (int i = 0; i < text.Length; i++)
            {
                string raw = text[i].TrimEnd('\r');
                string trimmed = raw.TrimStart();
                if (trimmed.Length == 0 || trimmed.StartsWith("#"))
                {
                    continue;
                }
                int indent = raw.Length - trimmed.Length;
                int space = trimmed.IndexOf(' ');
                Line line = new Line
                {
                    number = i + 1,
                    indent = indent,
                    key = space < 0 ? trimmed : trimmed.Substring(0, space),
                    value = space < 0 ? "" : trimmed.Substring(space + 1)
                };
                while (stack.Peek().indent >= indent)
                {
                    stack.Pop();
                }
                stack.Peek().children.Add(line);
                stack.Push(line);
            }
            Line rootLine = top.children.Find(l => l.key == "object");
            if (rootLine == null)
            {
                Debug.LogError(file + ": no object");
                return null;
            }
            List<Pending> pending = new List<Pending>();
            GameObject root = BuildObject(rootLine, null, pending);
            foreach (Pending p in pending)
            {
                List<string> empty = new List<string>();
                foreach (Line field in p.line.children)
                {
                    if (field.value.Trim().Length == 0)
                    {
                        empty.Add(field.key);
                    }
                    try
                    {
                        SetPath(p.component, p.component.GetType(), ParsePath(field.key), 0, field.value, root);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(file + "(" + field.number + "): " + field.key + ": " + e.Message);
                    }
                }
                FillPlaceholders(p.component, empty);
            }
            return root;
        }

        static GameObject BuildObject(Line line, Transform parent, List<Pending> pending)
        {
            GameObject go = new GameObject(line.value, true);
            if (parent != null)
            {
                go.transform.m_Parent = parent;
                parent.m_Children.Add(go.transform);
            }
            foreach (Line l in line.children)
            {
                try
                {
                    switch (l.key)
                    {
                        case "active": go.m_ActiveSelf = ParseBool(l.value); break;
                        case "tag": go.tag = l.value; break;
                        case "layer": go.layer = int.Parse(l.value, CultureInfo.InvariantCulture); break;
                        case "position": go.transform.localPosition = (Vector3)ParseStruct(l.value, typeof(Vector3)); break;
                        case "rotation": go.transform.localEulerAngles = (Vector3)ParseStruct(l.value, typeof(Vector3)); break;
                        case "scale": go.transform.localScale = (Vector3)ParseStruct(l.value, typeof(Vector3)); break;
                        case "object": BuildObject(l, go.transform, pending); break;
                        case "component":
                            Type t = TypeFinder.Find(l.value.Trim());
                            if (t == null || !typeof(Component).IsAssignableFrom(t))
                            {
                                throw new Exception("no component type " + l.value);
                            }
                            // A component already there of exactly this type (Transform, or one a
                            // RequireComponent added) is the one the lines set; a second line of the
                            // same type adds another.
                            Component c = go.GetComponent(t);
                            if (c == null || c.GetType() != t || pending.Exists(p => p.component == c))
                            {
                                c = go.AddComponent(t);
                            }
                            pending.Add(new Pending { component = c, line = l });
                            break;
                        default: throw new Exception("unknown object setting");
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError(s_File + "(" + l.number + "): " + l.key + ": " + e.Message);
                }
            }
            return go;
        }

        static bool ParseBool(string s)
        {
            s = s.Trim();
            return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        // ---- member paths: a.b[2].c, items[] ----

        struct Segment
        {
            public string name;
            public int index;   // -1 none, -2 append
        }

        static List<Segment> ParsePath(string key)
        {
            List<Segment> segs = new List<Segment>();
            foreach (string part in key.Split('.'))
            {
                int b = part.IndexOf('[');
                if (b < 0)
                {
                    segs.Add(new Segment { name = part, index = -1 });
                    continue;
                }
                string inside = part.Substring(b + 1, part.IndexOf(']') - b - 1).Trim();
                segs.Add(new Segment { name = part.Substring(0, b), index = inside.Length == 0 ? -2 : int.Parse(inside) });
            }
            return segs;
        }

        static Type MemberType(MemberInfo m)
        {
            return m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType;
        }

        static object GetMember(MemberInfo m, object target)
        {
            return m is FieldInfo ? ((FieldInfo)m).GetValue(target) : ((PropertyInfo)m).GetValue(target);
        }

        static void SetMember(MemberInfo m, object target, object value)
        {
            if (m is FieldInfo)
            {
                ((FieldInfo)m).SetValue(target, value);
            }
            else
            {
                ((PropertyInfo)m).SetValue(target, value);
            }
        }

        static MemberInfo FindMember(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo f = t.GetField(name, flags);
                if (f != null)
                {
                    return f;
                }
                PropertyInfo p = t.GetProperty(name, flags);
                if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0)
                {
                    return p;
                }
            }
            throw new Exception("no field or property " + name + " on " + type.Name);
        }

        // Sets the member named by segs[i..] on target; returns target (a struct comes back changed).
        static object SetPath(object target, Type type, List<Segment> segs, int i, string raw, GameObject root)
        {
            Segment seg = segs[i];
            MemberInfo m = FindMember(type, seg.name);
            Type mt = MemberType(m);
            bool last = i == segs.Count - 1;
            if (seg.index == -1)
            {
                object value;
                if (last)
                {
                    value = ParseValue(raw, mt, root);
                }
                else
                {
                    object sub = GetMember(m, target) ?? NewValue(mt);
                    value = SetPath(sub, mt, segs, i + 1, raw, root);
                }
                SetMember(m, target, value);
                return target;
            }
            Type et = Serialization.ElementType(mt);
            if (et == null)
            {
                throw new Exception(seg.name + " is not an array or List");
            }
            object coll = GetMember(m, target) ?? Serialization.DefaultValue(mt, 0);
            int count = coll is Array ? ((Array)coll).Length : ((IList)coll).Count;
            int index = seg.index == -2 ? count : seg.index;
            if (index >= count)
            {
                if (coll is Array)
                {
                    Array grown = Array.CreateInstance(et, index + 1);
                    Array.Copy((Array)coll, grown, count);
                    for (int k = count; k <= index; k++)
                    {
                        grown.SetValue(NewValue(et), k);
                    }
                    coll = grown;
                }
                else
                {
                    for (int k = count; k <= index; k++)
                    {
                        ((IList)coll).Add(NewValue(et));
                    }
                }
            }
            IList list = (IList)coll;
            list[index] = last ? ParseValue(raw, et, root) : SetPath(list[index] ?? NewValue(et), et, segs, i + 1, raw, root);
            SetMember(m, target, coll);
            return target;
        }

        static object NewValue(Type t)
        {
            if (t.IsValueType)
            {
                return Activator.CreateInstance(t);
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return null;
            }
            return Serialization.DefaultValue(t, 0);
        }

        // ---- values ----

        static object ParseValue(string raw, Type t, GameObject root)
        {
            if (t == typeof(string))
            {
                return raw.Replace("\\n", "\n");
            }
            string s = raw.Trim();
            if (t == typeof(bool))
            {
                return ParseBool(s);
            }
            if (t.IsEnum)
            {
                return Enum.Parse(t, s, true);
            }
            if (t.IsPrimitive)
            {
                return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return ParseReference(s, t, root);
            }
            if (t.IsValueType)
            {
                return ParseStruct(s, t);
            }
            throw new Exception("can't write a " + t.Name + " on one line; set its fields with '.'");
        }

        static object ParseReference(string s, Type t, GameObject root)
        {
            if (s.Length == 0)
            {
                return null;
            }
            // An Object-typed field (an NGUI event parameter's obj) takes an object of this file.
            if (t == typeof(Object) && (s == "." || root.transform.Find(s) != null))
            {
                t = typeof(GameObject);
            }
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                Transform found = s == "." ? root.transform : root.transform.Find(s);
                if (found == null)
                {
                    // Not in this file: a prefab under Resources (a template outside the scene).
                    GameObject prefab = Resources.Load(s, typeof(GameObject)) as GameObject;
                    if (prefab == null)
                    {
                        throw new Exception("no object " + s + " in this file or Resources");
                    }
                    found = prefab.transform;
                }
                if (t == typeof(GameObject))
                {
                    return found.gameObject;
                }
                Component c = found.GetComponent(t);
                if (c == null)
                {
                    throw new Exception(s + " has no " + t.Name);
                }
                return c;
            }
            return Resources.Load(s, t);
        }

        internal static object ParseStruct(string s, Type t)
        {
            string[] parts = s.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (ConstructorInfo ctor in t.GetConstructors())
            {
                ParameterInfo[] ps = ctor.GetParameters();
                if (ps.Length != parts.Length || !Array.TrueForAll(ps, p => p.ParameterType.IsPrimitive))
                {
                    continue;
                }
                object[] args = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                {
                    args[i] = Convert.ChangeType(double.Parse(parts[i], CultureInfo.InvariantCulture), ps[i].ParameterType, CultureInfo.InvariantCulture);
                }
                return ctor.Invoke(args);
            }
            throw new Exception("can't read a " + t.Name + " from " + parts.Length + " numbers");
        }

        // ---- placeholders ----

        static void FillPlaceholders(Component c, List<string> empty)
        {
            if (c.GetType().Assembly == typeof(Object).Assembly)
            {
                return;
            }
            foreach (FieldInfo f in Serialization.SerializedFields(c.GetType()))
            {
                Type ft = f.FieldType;
                if (empty.Contains(f.Name))
                {
                    continue;
                }
                if (typeof(Object).IsAssignableFrom(ft))
                {
                    if (f.GetValue(c) as Object == null)
                    {
                        f.SetValue(c, MakePlaceholder(ft, f.Name));
                    }
                    continue;
                }
                Type et = Serialization.ElementType(ft);
                IList list = f.GetValue(c) as IList;
                if (et != null && typeof(Object).IsAssignableFrom(et) && list != null)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i] as Object == null)
                        {
                            list[i] = MakePlaceholder(et, f.Name);
                        }
                    }
                }
            }
        }

        static Object MakePlaceholder(Type t, string name)
        {
            if (t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract))
            {
                GameObject go = new GameObject(name, true);
                go.m_Placeholder = true;
                return t == typeof(GameObject) ? (Object)go : go.AddComponent(t);
            }
            return Resources.Placeholder(t, name);
        }
    }
}
