// Stand-in for Unity's Instantiate (Unity itself is not here): a deep copy of a hierarchy that re-points inner references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly MethodInfo s_memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNullOrDestroyed(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceRoot = original as GameObject;
            Component sourceComponent = original as Component;
            if (!ReferenceEquals(sourceComponent, null)) sourceRoot = sourceComponent.m_gameObject;
            if (ReferenceEquals(sourceRoot, null))
            {
                Object copy = original.ShallowCopy();
                copy.m_name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<GameObject> clones = new List<GameObject>();
            GameObject rootClone = CloneTree(sourceRoot, null, map, clones);
            rootClone.m_name = sourceRoot.m_name + "(Clone)";

            Dictionary<object, object> seen = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            foreach (GameObject go in clones)
            {
                foreach (Component c in go.m_components) RepointFields(c, map, seen);
            }

            Transform t = rootClone.m_transform;
            t.localPosition = position.HasValue ? position.Value : sourceRoot.m_transform.position;
            t.localRotation = rotation.HasValue ? rotation.Value : sourceRoot.m_transform.rotation;

            foreach (GameObject go in clones)
            {
                EngineHost.RegisterSceneObject(go);
                foreach (Component c in go.m_components) EngineHost.RegisterComponent(c);
            }
            Lifecycle.UpdateActivation(rootClone);

            if (!ReferenceEquals(sourceComponent, null)) return (Object)map[sourceComponent];
            return rootClone;
        }

        static GameObject CloneTree(GameObject source, Transform parentClone, Dictionary<Object, Object> map, List<GameObject> clones)
        {
            GameObject clone = (GameObject)source.ShallowCopy();
            ResetObject(clone);
            clone.m_isAsset = false;
            clone.m_lifecycleActive = false;
            clone.m_dontDestroyOnLoad = false;
            clone.m_components = new List<Component>();
            map[source] = clone;
            clones.Add(clone);

            foreach (Component c in source.m_components)
            {
                if (c.m_destroyed) continue;
                Component cc = (Component)c.ShallowCopy();
                ResetObject(cc);
                cc.m_gameObject = clone;
                Behaviour b = cc as Behaviour;
                if (b != null) { b.m_awoken = false; b.m_enabledState = false; b.m_started = false; }
                Transform tr = cc as Transform;
                if (tr != null)
                {
                    tr.m_children = new List<Transform>();
                    tr.m_parent = null;
                    clone.m_transform = tr;
                }
                cc.OnCloned(c);
                clone.m_components.Add(cc);
                map[c] = cc;
            }
            if (!ReferenceEquals(parentClone, null)) clone.m_transform.AttachRaw(parentClone);
            foreach (Transform child in source.m_transform.m_children)
            {
                if (!child.m_destroyed) CloneTree(child.m_gameObject, clone.m_transform, map, clones);
            }
            return clone;
        }

        static void ResetObject(Object o)
        {
            o.m_destroyed = false;
            o.m_instanceId = Object.NextId();
        }

        // Every field of a cloned component: references into the cloned hierarchy point at the clones;
        // lists, arrays and [Serializable] objects are copied so the clone does not share them.
        static void RepointFields(object target, Dictionary<Object, Object> map, Dictionary<object, object> seen)
        {
            // Every instance field is walked and re-pointed, whether serialized or not. Unity's
            // Instantiate carries over only the fields it serializes.
            for (Type t = target.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(All))
                {
                    if (f.IsStatic || f.IsLiteral) continue;
                    if (target is Component && (f.Name == "m_gameObject" || f.DeclaringType == typeof(Transform) && (f.Name == "m_parent" || f.Name == "m_children"))) continue;
                    object value = f.GetValue(target);
                    if (value == null) continue;
                    object mapped = MapValue(value, f.FieldType, map, seen);
                    if (!ReferenceEquals(mapped, value)) f.SetValue(target, mapped);
                }
            }
        }

        static object MapValue(object value, Type declared, Dictionary<Object, Object> map, Dictionary<object, object> seen)
        {
            if (value == null) return null;
            Object uo = value as Object;
            if (!ReferenceEquals(uo, null))
            {
                Object repl;
                return map.TryGetValue(uo, out repl) ? repl : value;
            }
            Type vt = value.GetType();
            if (vt.IsPrimitive || vt.IsEnum || value is string || value is Delegate) return value;
            object already;
            // A list, array or class object reached twice gets one shared copy. In Unity,
            // serialization gives plain serializable classes a separate copy at each reference.
            if (!vt.IsValueType && seen.TryGetValue(value, out already)) return already;

            if (vt.IsArray)
            {
                Array src = (Array)value;
                if (src.Rank != 1) return value;
                Array dst = Array.CreateInstance(vt.GetElementType(), src.Length);
                seen[value] = dst;
                for (int i = 0; i < src.Length; i++) dst.SetValue(MapValue(src.GetValue(i), vt.GetElementType(), map, seen), i);
                return dst;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)value;
                IList dst = (IList)Activator.CreateInstance(vt, src.Count);
                seen[value] = dst;
                Type et = vt.GetGenericArguments()[0];
                foreach (object item in src) dst.Add(MapValue(item, et, map, seen));
                return dst;
            }
            if (vt.IsValueType)
            {
                if (vt.Namespace == "UnityEngine" || vt.Namespace == "System" || !vt.IsDefined(typeof(SerializableAttribute), false)) return value;
                object boxed = System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(value);  // a fresh box of the game's struct
                RepointFields(boxed, map, seen);
                return boxed;
            }
            if (SerializedDefaults.IsSerializableClass(vt))
            {
                object copy = s_memberwiseClone.Invoke(value, null);
                seen[value] = copy;
                RepointFields(copy, map, seen);
                return copy;
            }
            return value;
        }
    }
}
