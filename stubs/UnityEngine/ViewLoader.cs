// Stand-in for Unity's prefab files (Unity itself is not here): builds a template hierarchy from a plain-text view.
//
// A view: one object per line, two spaces of indent per level under the root (the first line):
//   Name [inactive] [tag=T] [layer=N] Comp1 Comp2(field=value, other=value) ...
// A component is any Component type, by simple or full name, from any loaded assembly;
// "Transform(...)" sets fields of the object's own Transform. Values: numbers, bools, strings
// (quote with "..." to keep commas or parentheses), enum names, x;y[;z[;w]] for vectors/colours,
// @Name (or @Path/To/Name) for an object of the same view (its component when the field is a
// component), a path with '/' for another view (or asset), a;b;c for arrays and lists.
// A dotted field "run.animation" reaches into a nested object; "list.2.field" into an element.
// Fields are set after the whole hierarchy exists. Blank lines and lines starting with # are skipped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Builds a GameObject hierarchy from an indented text view in two passes. The first pass reads
    /// the lines one by one, keeps a stack of open parents to attach each object under, adds the
    /// listed components, and queues every field assignment. Once the root exists and onBuilt has
    /// run on it, the second pass resolves each queued path and value by reflection, so @
    /// references can point to objects that appear later in the file. A failing assignment is
    /// logged with its line, and the rest still run.
    /// </summary>
    internal static class ViewLoader
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        class PendingField
        {
            public Component component;
            public string field;
            public string value;
            public int line;
        }

        internal static GameObject Load(string file, string resourcePath, Action<GameObject> onBuilt)
        {
            string[] lines = File.ReadAllLines(file);
            GameObject root = null;
            List<GameObject> stack = new List<GameObject>();
            List<PendingField> pending = new List<PendingField>();

            for (int n = 0; n < lines.Length; n++)
            {
                string raw = lines[n].TrimEnd();
                string trimmed = raw.TrimStart();
                if (trimmed.Length == 0 || trimmed.StartsWith("#")) continue;
                int indent = raw.Length - trimmed.Length;
                int depth = indent / 2;
                List<string> tokens = Tokenize(trimmed);
                string name = tokens[0];

                GameObject go = new GameObject(name, true);
                if (root == null)
                {
                    if (depth != 0) Warn(file, n, "the first line must not be indented");
                    root = go;
                    stack.Add(go);
                }
                else
                {
                    if (depth < 1) { Warn(file, n, "a second root object is ignored"); continue; }
                    if (depth > stack.Count) { Warn(file, n, "indented too deep"); depth = stack.Count; }
                    stack.RemoveRange(depth, stack.Count - depth);
                    go.m_transform.AttachRaw(stack[depth - 1].m_transform);
                    stack.Add(go);
                }

                for (int i = 1; i < tokens.Count; i++)
                {
                    string tok = tokens[i];
                    if (tok == "inactive") { go.m_activeSelf = false; continue; }
                    int paren = tok.IndexOf('(');
                    int eq = tok.IndexOf('=');
                    if (eq > 0 && (paren < 0 || eq < paren))
                    {
                        string key = tok.Substring(0, eq), val = Unquote(tok.Substring(eq + 1));
                        if (key == "tag") go.tag = val;
                        else if (key == "layer") go.layer = int.Parse(val, CultureInfo.InvariantCulture);
                        else Warn(file, n, "unknown object setting " + key);
                        continue;
                    }
                    string typeName = paren < 0 ? tok : tok.Substring(0, paren);
                    Type type = TypeFinder.FindComponentType(typeName);
                    if (type == null) { Warn(file, n, "no component type named " + typeName); continue; }
                    Component comp = type == typeof(Transform) ? go.m_transform : go.AddComponent(type);
                    if (ReferenceEquals(comp, null)) continue;
                    if (paren >= 0)
                    {
                        string inner = tok.Substring(paren + 1, tok.Length - paren - 1);
                        if (inner.EndsWith(")")) inner = inner.Substring(0, inner.Length - 1);
                        foreach (string assignment in SplitTopLevel(inner, ','))
                        {
                            int e = assignment.IndexOf('=');
                            if (e <= 0) { if (assignment.Trim().Length > 0) Warn(file, n, "expected field=value, got " + assignment); continue; }
                            pending.Add(new PendingField
                            {
                                component = comp,
                                field = assignment.Substring(0, e).Trim(),
                                value = Unquote(assignment.Substring(e + 1).Trim()),
                                line = n
                            });
                        }
                    }
                }
            }
            if (root == null) return null;
            onBuilt(root);

            foreach (PendingField p in pending)
            {
                try
                {
                    SetPath(p.component, p.field, p.value, root);
                }
                catch (Exception e)
                {
                    Warn(file, p.line, p.component.GetType().Name + "." + p.field + ": " + (e.InnerException ?? e).Message);
                }
            }
            return root;
        }

        static void Warn(string file, int line, string message)
        {
            Debug.LogError("view " + file + " line " + (line + 1) + ": " + message);
        }

        // Splits "Name Comp Comp2(a=1, b=x y)" on spaces outside parentheses and quotes.
        static List<string> Tokenize(string line)
        {
            List<string> tokens = new List<string>();
            StringBuilder sb = new StringBuilder();
            int depth = 0;
            bool quoted = false;
            foreach (char c in line)
            {
                if (c == '"') quoted = !quoted;
                if (!quoted)
                {
                    if (c == '(') depth++;
                    else if (c == ')') depth--;
                    else if (char.IsWhiteSpace(c) && depth == 0)
                    {
                        if (sb.Length > 0) { tokens.Add(sb.ToString()); sb.Clear(); }
                        continue;
                    }
                }
                sb.Append(c);
            }
            if (sb.Length > 0) tokens.Add(sb.ToString());
            return tokens;
        }

        static List<string> SplitTopLevel(string s, char sep)
        {
            List<string> parts = new List<string>();
            StringBuilder sb = new StringBuilder();
            bool quoted = false;
            foreach (char c in s)
            {
                if (c == '"') quoted = !quoted;
                if (c == sep && !quoted) { parts.Add(sb.ToString()); sb.Clear(); continue; }
                sb.Append(c);
            }
            parts.Add(sb.ToString());
            return parts;
        }

        static string Unquote(string s)
        {
            s = s.Trim();
            if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"') return s.Substring(1, s.Length - 2);
            return s;
        }

        // ---- setting fields ----

        static void SetPath(Component comp, string path, string value, GameObject root)
        {
            string[] parts = path.Split('.');
            object target = comp;
            for (int i = 0; i < parts.Length - 1; i++)
            {
                target = Descend(target, parts[i], comp, root);
            }
            Type memberType;
            Action<object> setter = Member(target, parts[parts.Length - 1], out memberType);
            setter(Convert(value, memberType, comp, root));
        }

        // The object held in a field (made when null), or an element of a list/array (grown when short).
        static object Descend(object target, string part, Component comp, GameObject root)
        {
            int index;
            if (int.TryParse(part, out index))
            {
                IList list = (IList)target;
                Type et = ElementType(target.GetType());
                if (target is Array && index >= list.Count) throw new ArgumentException("array index " + index + " past the end: give the array first");
                while (list.Count <= index) list.Add(MakeDefault(et));
                object element = list[index];
                if (element == null) { element = MakeDefault(et); list[index] = element; }
                return element;
            }
            Type memberType;
            Func<object> getter = Getter(target, part, out memberType);
            object value = getter();
            if (value == null)
            {
                value = MakeDefault(memberType);
                Member(target, part, out memberType)(value);
            }
            return value;
        }

        static object MakeDefault(Type t)
        {
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            return Activator.CreateInstance(t, true);
        }

        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            if (t.IsGenericType) return t.GetGenericArguments()[0];
            return typeof(object);
        }

        static Action<object> Member(object target, string name, out Type type)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, All | BindingFlags.DeclaredOnly);
                if (f != null && !f.IsStatic) { type = f.FieldType; return v => f.SetValue(target, v); }
                PropertyInfo p = t.GetProperty(name, All | BindingFlags.DeclaredOnly);
                if (p != null && p.GetIndexParameters().Length == 0)
                {
                    MethodInfo set = p.GetSetMethod(true);
                    if (set != null) { type = p.PropertyType; return v => set.Invoke(target, new[] { v }); }
                }
            }
            throw new MissingMemberException("no field or settable property " + name + " on " + target.GetType().Name);
        }

        static Func<object> Getter(object target, string name, out Type type)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, All | BindingFlags.DeclaredOnly);
                if (f != null && !f.IsStatic) { type = f.FieldType; return () => f.GetValue(target); }
                PropertyInfo p = t.GetProperty(name, All | BindingFlags.DeclaredOnly);
                if (p != null && p.GetIndexParameters().Length == 0 && p.GetGetMethod(true) != null)
                {
                    type = p.PropertyType;
                    return () => p.GetValue(target);
                }
            }
            throw new MissingMemberException("no field or property " + name + " on " + target.GetType().Name);
        }

        internal static object Convert(string value, Type type, Component comp, GameObject root)
        {
            if (type == typeof(string)) return value;
            if (value == "null" && !type.IsValueType) return null;
            Type nullable = Nullable.GetUnderlyingType(type);
            if (nullable != null) return Convert(value, nullable, comp, root);
            if (type == typeof(int)) return int.Parse(value, CultureInfo.InvariantCulture);
            if (type == typeof(float)) return float.Parse(value, CultureInfo.InvariantCulture);
            if (type == typeof(double)) return double.Parse(value, CultureInfo.InvariantCulture);
            if (type == typeof(long)) return long.Parse(value, CultureInfo.InvariantCulture);
            if (type == typeof(bool)) return bool.Parse(value);
            if (type.IsEnum) return Enum.Parse(type, value.Replace('|', ','), true);
            if (type.IsPrimitive) return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);

            if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Vector4) || type == typeof(Color) || type == typeof(Quaternion) || type == typeof(Rect))
            {
                float[] f = Floats(value);
                float Get(int i, float d) { return i < f.Length ? f[i] : d; }
                if (type == typeof(Vector2)) return new Vector2(Get(0, 0), Get(1, 0));
                if (type == typeof(Vector3)) return new Vector3(Get(0, 0), Get(1, 0), Get(2, 0));
                if (type == typeof(Vector4)) return new Vector4(Get(0, 0), Get(1, 0), Get(2, 0), Get(3, 0));
                if (type == typeof(Color)) return new Color(Get(0, 0), Get(1, 0), Get(2, 0), Get(3, 1));
                if (type == typeof(Rect)) return new Rect(Get(0, 0), Get(1, 0), Get(2, 0), Get(3, 0));
                return f.Length >= 4 ? new Quaternion(f[0], f[1], f[2], f[3]) : Quaternion.Euler(Get(0, 0), Get(1, 0), Get(2, 0));
            }

            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type et = ElementType(type);
                List<string> items = new List<string>();
                int group = ComponentsOf(et);
                string[] raw = value.Length == 0 ? new string[0] : value.Split(';');
                for (int i = 0; i < raw.Length; i += group)
                {
                    int take = Math.Min(group, raw.Length - i);
                    items.Add(string.Join(";", raw, i, take));
                }
                IList list;
                if (type.IsArray) list = Array.CreateInstance(et, items.Count);
                else list = (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                {
                    object v = Convert(items[i].Trim(), et, comp, root);
                    if (type.IsArray) list[i] = v; else list.Add(v);
                }
                return list;
            }

            if (type == typeof(AnimationClip))
            {
                AnimationClip parsed = AnimationClip.Parse(value);
                Animation anim = comp.gameObject.GetComponent<Animation>();
                AnimationClip existing = anim == null ? null : anim.GetClip(parsed.name);
                return existing ?? parsed;
            }

            if (typeof(Object).IsAssignableFrom(type))
            {
                if (value.StartsWith("@"))
                {
                    string name = value.Substring(1);
                    GameObject target = FindInView(root, name);
                    if (target == null) throw new ArgumentException("no object " + name + " in the view");
                    if (type == typeof(GameObject) || type == typeof(Object)) return target;
                    Component c = target.GetComponent(type);
                    if (c == null) throw new ArgumentException("object " + name + " has no " + type.Name);
                    return c;
                }
                Object asset = Resources.Load(value, typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) ? typeof(GameObject) : type);
                if (asset == null) throw new ArgumentException("no resource " + value);
                if (typeof(Component).IsAssignableFrom(type))
                {
                    Component c = ((GameObject)asset).GetComponent(type);
                    if (c == null) throw new ArgumentException("resource " + value + " has no " + type.Name);
                    return c;
                }
                return asset;
            }
            throw new ArgumentException("cannot write a " + type.Name + " in a view");
        }

        static int ComponentsOf(Type t)
        {
            if (t == typeof(Vector2)) return 2;
            if (t == typeof(Vector3)) return 3;
            if (t == typeof(Vector4) || t == typeof(Color) || t == typeof(Rect)) return 4;
            return 1;
        }

        static float[] Floats(string value)
        {
            string[] parts = value.Split(';');
            float[] result = new float[parts.Length];
            for (int i = 0; i < parts.Length; i++) result[i] = float.Parse(parts[i].Trim(), CultureInfo.InvariantCulture);
            return result;
        }

        // "@Name": the first object of that name in the view (depth first); "@A/B": a path below the root.
        static GameObject FindInView(GameObject root, string name)
        {
            if (name.Contains("/"))
            {
                Transform t = root.m_transform.Find(name);
                return t == null ? null : t.gameObject;
            }
            List<GameObject> all = new List<GameObject>();
            Lifecycle.Collect(root, all);
            foreach (GameObject go in all) if (go.m_name == name) return go;
            return null;
        }
    }
}
