// Stand-in for Unity's script lifecycle (Unity itself is not here): Awake/OnEnable/OnDisable/OnDestroy by reflection, messages, destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo> s_noArg = new Dictionary<(Type, string), MethodInfo>();

        // A method by name taking no parameters, private or public, declared on the type or a base type.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            var key = (type, name);
            MethodInfo found;
            if (s_noArg.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Declared))
                {
                    if (m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition) { found = m; break; }
                }
                if (found != null) break;
            }
            s_noArg[key] = found;
            return found;
        }

        // A method for SendMessage-style calls: 0 or 1 parameter, preferring one that fits the value.
        internal static MethodInfo FindMessageMethod(Type type, string name, object value)
        {
            MethodInfo zero = null, one = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Declared))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0) { if (zero == null) zero = m; }
                    else if (ps.Length == 1 && one == null)
                    {
                        if (value == null || ps[0].ParameterType.IsInstanceOfType(value)) one = m;
                    }
                }
                if (zero != null || one != null) break;
            }
            if (value != null && one != null) return one;
            return zero ?? one;
        }

        internal static object Call(Component target, MethodInfo m, object arg, bool passArg)
        {
            try
            {
                if (m.GetParameters().Length == 1)
                {
                    object a = passArg ? arg : null;
                    Type pt = m.GetParameters()[0].ParameterType;
                    if (a == null && pt.IsValueType) a = Activator.CreateInstance(pt);
                    return m.Invoke(target, new object[] { a });
                }
                return m.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static object CallNoArg(Component target, string name)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return null;
            return Call(target, m, null, false);
        }

        // ---- messages ----

        internal static bool DeliverMessage(GameObject go, string methodName, object value)
        {
            if (Object.IsNullOrDestroyed(go) || !go.activeInHierarchy) return false;
            bool received = false;
            foreach (Component c in go.m_components.ToArray())
            {
                if (c.m_destroyed || !(c is MonoBehaviour)) continue;
                MethodInfo m = FindMessageMethod(c.GetType(), methodName, value);
                if (m == null) continue;
                received = true;
                Call(c, m, value, true);
            }
            return received;
        }

        // ---- components ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: " + type + " is not a component type");
                return null;
            }
            if (type == typeof(Transform)) return go.m_transform;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (needed != null && ReferenceEquals(go.GetComponent(needed), null)) AddComponent(go, needed);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = go;
            SerializedDefaults.Fill(c);
            go.m_components.Add(c);
            if (!go.m_isAsset)
            {
                EngineHost.RegisterComponent(c);
                if (go.m_lifecycleActive) Activate(c);
            }
            return c;
        }

        // Awake (once) then OnEnable for one component on an object that is active in the scene.
        static void Activate(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null) return;
            GameObject go = c.m_gameObject;
            if (!b.m_awoken)
            {
                b.m_awoken = true;
                if (b is MonoBehaviour) CallNoArg(b, "Awake"); else b.EngineAwake();
            }
            if (b.m_destroyed || !go.activeInHierarchy) return;
            if (b.m_enabled && !b.m_enabledState)
            {
                b.m_enabledState = true;
                if (b is MonoBehaviour) CallNoArg(b, "OnEnable"); else b.EngineOnEnable();
            }
        }

        static void Deactivate(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || !b.m_enabledState) return;
            b.m_enabledState = false;
            if (b is MonoBehaviour) CallNoArg(b, "OnDisable"); else b.EngineOnDisable();
        }

        // Called after enabled changes.
        internal static void RefreshEnabled(Behaviour b)
        {
            GameObject go = b.m_gameObject;
            if (Object.IsNullOrDestroyed(go) || go.m_isAsset || !go.m_lifecycleActive || b.m_destroyed) return;
            if (b.m_enabled) Activate(b);
            else Deactivate(b);
        }

        // Brings the lifecycle of go and its subtree in line with activeInHierarchy.
        internal static void UpdateActivation(GameObject root)
        {
            if (root.m_isAsset || root.m_destroyed) return;
            List<GameObject> subtree = new List<GameObject>();
            Collect(root, subtree);
            foreach (GameObject go in subtree)
            {
                if (go.m_destroyed || go.m_isAsset) continue;
                bool now = go.activeInHierarchy;
                if (now == go.m_lifecycleActive) continue;
                go.m_lifecycleActive = now;
                if (now)
                {
                    foreach (Component c in go.m_components.ToArray())
                    {
                        if (!go.activeInHierarchy || !go.m_lifecycleActive) break;
                        if (!c.m_destroyed) Activate(c);
                    }
                }
                else
                {
                    foreach (Component c in go.m_components.ToArray())
                    {
                        if (c.m_destroyed) continue;
                        Deactivate(c);
                        if (c is MonoBehaviour) EngineHost.StopCoroutines((MonoBehaviour)c, null, null, null);
                    }
                }
            }
        }

        internal static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.m_transform.m_children.ToArray()) Collect(child.m_gameObject, into);
        }

        // ---- destroy ----

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNullOrDestroyed(obj)) return;
            GameObject go = obj as GameObject;
            if (!ReferenceEquals(go, null)) { DestroyGameObject(go); return; }
            Component c = obj as Component;
            if (!ReferenceEquals(c, null))
            {
                // Destroying a Transform takes its whole object and subtree here, unlike Unity,
                // which refuses to destroy a Transform and logs an error.
                if (c is Transform) { DestroyGameObject(c.m_gameObject); return; }
                DestroyComponent(c);
                c.m_gameObject.m_components.Remove(c);
                return;
            }
            obj.m_destroyed = true;
        }

        static void DestroyGameObject(GameObject root)
        {
            List<GameObject> subtree = new List<GameObject>();
            Collect(root, subtree);
            foreach (GameObject go in subtree)
            {
                if (go.m_destroyed) continue;
                foreach (Component c in go.m_components.ToArray())
                {
                    if (!c.m_destroyed && !go.m_isAsset) Deactivate(c);
                }
            }
            foreach (GameObject go in subtree)
            {
                if (go.m_destroyed) continue;
                foreach (Component c in go.m_components.ToArray()) DestroyComponent(c);
                go.m_destroyed = true;
                go.m_lifecycleActive = false;
                EngineHost.UnregisterSceneObject(go);
            }
            root.m_transform.AttachRaw(null);
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_destroyed) return;
            Behaviour b = c as Behaviour;
            if (b != null && !c.m_gameObject.m_isAsset)
            {
                Deactivate(b);
                if (b is MonoBehaviour)
                {
                    MonoBehaviour mb = (MonoBehaviour)b;
                    EngineHost.StopCoroutines(mb, null, null, null);
                    EngineHost.CancelInvokes(mb, null);
                    if (b.m_awoken) CallNoArg(b, "OnDestroy");
                }
            }
            c.m_destroyed = true;
        }

        // Silent teardown for EngineHost.Reset.
        internal static void Obliterate(GameObject go)
        {
            foreach (Component c in go.m_components) c.m_destroyed = true;
            go.m_destroyed = true;
            go.m_lifecycleActive = false;
        }
    }

    // Unity's serializer never leaves a serialized List, array or [Serializable] class field null.
    internal static class SerializedDefaults
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static void Fill(object target) { Fill(target, 0); }

        static void Fill(object target, int depth)
        {
            if (depth > 6) return;
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                if (t.Assembly == typeof(Object).Assembly && t.Namespace == "UnityEngine") break;
                foreach (FieldInfo f in t.GetFields(All))
                {
                    if (!IsSerialized(f) || f.GetValue(target) != null) continue;
                    Type ft = f.FieldType;
                    object value = null;
                    if (ft.IsArray && ft.GetArrayRank() == 1) value = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(ft);
                    else if (IsSerializableClass(ft))
                    {
                        value = Activator.CreateInstance(ft, true);
                        Fill(value, depth + 1);
                    }
                    if (value != null) f.SetValue(target, value);
                }
            }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        internal static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
                && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType
                && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                && t.Assembly != typeof(object).Assembly;
        }
    }

    // Finds component types by simple or full name across every loaded assembly.
    internal static class TypeFinder
    {
        static Dictionary<string, Type> s_byName;
        static int s_assemblyCount;

        internal static Type FindComponentType(string name)
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (s_byName == null || assemblies.Length != s_assemblyCount)
            {
                s_byName = new Dictionary<string, Type>();
                s_assemblyCount = assemblies.Length;
                foreach (Assembly a in assemblies)
                {
                    Type[] types;
                    try { types = a.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types; }
                    catch (Exception) { continue; }
                    foreach (Type t in types)
                    {
                        if (t == null || !typeof(Component).IsAssignableFrom(t)) continue;
                        if (!s_byName.ContainsKey(t.FullName)) s_byName[t.FullName] = t;
                        if (!s_byName.ContainsKey(t.Name)) s_byName[t.Name] = t;
                    }
                }
            }
            Type found;
            if (s_byName.TryGetValue(name, out found)) return found;
            if (!s_triedGameAssembly)
            {
                // the game's scripts may not be loaded yet when the first view is read
                s_triedGameAssembly = true;
                try { Assembly.Load(new AssemblyName("Assembly-CSharp")); s_byName = null; return FindComponentType(name); }
                catch (Exception) { }
            }
            return null;
        }

        static bool s_triedGameAssembly;
    }
}
