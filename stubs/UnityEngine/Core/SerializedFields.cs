// Stand-in for Unity's serializer rules: which fields it keeps, and the defaults it never leaves null (lists, arrays, strings, [Serializable] classes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class SerializedFields
    {
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>
        /// Nested [Serializable] objects get their defaults here only down to seven levels below
        /// the object. Unity's serializer goes ten levels deep and logs a warning past that.
        /// </summary>
        const int MaxDepth = 7;

        static readonly Dictionary<Type, FieldInfo[]> s_Unity = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> s_Clone = new Dictionary<Type, FieldInfo[]>();

        // Unity's rule: public or [SerializeField], not static/const/readonly/[NonSerialized], of a type it keeps.
        // Base class fields come first; a name declared again in a subclass hides the base one.
        internal static FieldInfo[] Of(Type t)
        {
            return Cached(s_Unity, t, false);
        }

        // For Instantiate: as Of, and for fields the stand-ins declare, every field of a kept type (or a
        // dictionary), private ones included: there they stand for the state Unity keeps natively.
        internal static FieldInfo[] ForClone(Type t)
        {
            return Cached(s_Clone, t, true);
        }

        static FieldInfo[] Cached(Dictionary<Type, FieldInfo[]> cache, Type t, bool forClone)
        {
            FieldInfo[] fields;
            if (!cache.TryGetValue(t, out fields))
            {
                var chain = new List<Type>();
                for (var k = t; k != null && !StopAt(k); k = k.BaseType)
                {
                    chain.Insert(0, k);
                }
                var byName = new Dictionary<string, FieldInfo>();
                var order = new List<string>();
                foreach (var k in chain)
                {
                    foreach (var f in k.GetFields(Declared))
                    {
                        if (!IsKept(f, forClone))
                        {
                            continue;
                        }
                        if (!byName.ContainsKey(f.Name))
                        {
                            order.Add(f.Name);
                        }
                        byName[f.Name] = f;
                    }
                }
                fields = new FieldInfo[order.Count];
                for (int i = 0; i < fields.Length; i++)
                {
                    fields[i] = byName[order[i]];
                }
                cache[t] = fields;
            }
            return fields;
        }

        static bool StopAt(Type k)
        {
            return k == typeof(object) || k == typeof(Object) || k == typeof(Component) || k == typeof(Behaviour)
                || k == typeof(MonoBehaviour) || k == typeof(ScriptableObject) || k == typeof(Transform) || IsSystemType(k);
        }

        static bool IsKept(FieldInfo f, bool forClone)
        {
            if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            if (forClone && f.DeclaringType.Assembly == typeof(Object).Assembly)
            {
                return IsKeptType(f.FieldType) || IsDictionary(f.FieldType);
            }
            return (f.IsPublic || HasSerializeField(f)) && IsKeptType(f.FieldType);
        }

        static bool HasSerializeField(FieldInfo f)
        {
            foreach (var a in f.CustomAttributes)
            {
                var n = a.AttributeType.Name;
                if (n == "SerializeField" || n == "SerializeFieldAttribute")
                {
                    return true;
                }
            }
            return false;
        }

        static bool IsSystemType(Type t)
        {
            var ns = t.Namespace;
            return ns != null && (ns == "System" || ns.StartsWith("System."));
        }

        internal static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        static bool IsDictionary(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>);
        }

        // Primitives, enums, strings, UnityEngine.Object references, one-level arrays and lists of kept types,
        // and [Serializable] classes and structs (Unity's own value types and curves included).
        internal static bool IsKeptType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsKeptElement(t.GetElementType());
            }
            if (IsList(t))
            {
                return IsKeptElement(t.GetGenericArguments()[0]);
            }
            return IsSerializableClassOrStruct(t);
        }

        static bool IsKeptElement(Type e)
        {
            return !e.IsArray && !IsList(e) && IsKeptType(e);
        }

        internal static bool IsSerializableClassOrStruct(Type t)
        {
            if (t.IsAbstract || t.IsInterface || t.ContainsGenericParameters || t.IsPointer || IsSystemType(t)
                || typeof(Delegate).IsAssignableFrom(t) || typeof(Object).IsAssignableFrom(t))
            {
                return false;
            }
            var ns = t.Namespace ?? "";
            if (t.IsValueType && ns.StartsWith("UnityEngine"))
            {
                return true;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false))
            {
                return true;
            }
            for (var k = t; k != null; k = k.BaseType)
            {
                var name = k.FullName;
                if (name == "UnityEngine.AnimationCurve" || name == "UnityEngine.Gradient" || name == "UnityEngine.Events.UnityEventBase")
                {
                    return true;
                }
            }
            return false;
        }

        // A new object the way Unity makes one: the parameterless constructor (private ones too), else a bare one.
        internal static object NewInstance(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(t, true);
            }
            object bare = RuntimeHelpers.GetUninitializedObject(t);
            // The engine's own part of an object (its id, enabled) is set up whatever the script's constructors are.
            if (bare is Object)
            {
                Type engineType = t.BaseType;
                while (engineType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                {
                    engineType = engineType.BaseType;
                }
                engineType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(bare, null);
            }
            return bare;
        }

        // The value Unity gives a null field of this type ("" / empty list or array / a new instance), or null.
        internal static object NewDefault(Type t, int depth)
        {
            if (t == typeof(string))
            {
                return "";
            }
            if (t.IsArray)
            {
                return Array.CreateInstance(t.GetElementType(), 0);
            }
            if (IsList(t))
            {
                return Activator.CreateInstance(t);
            }
            if (!t.IsValueType && depth < MaxDepth && IsSerializableClassOrStruct(t))
            {
                var o = NewInstance(t);
                Fill(o, depth + 1, null);
                return o;
            }
            return null;
        }

        // Gives every null serialized field its default, down the [Serializable] objects it holds; with
        // `callbacks`, OnAfterDeserialize then runs on each receiver met (innermost first, this object last).
        internal static void FillDefaults(object obj, bool callbacks)
        {
            var receivers = callbacks ? new List<ISerializationCallbackReceiver>() : null;
            Fill(obj, 0, receivers);
            if (receivers != null)
            {
                foreach (var r in receivers)
                {
                    try
                    {
                        r.OnAfterDeserialize();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        static void Fill(object obj, int depth, List<ISerializationCallbackReceiver> receivers)
        {
            foreach (var f in Of(obj.GetType()))
            {
                var ft = f.FieldType;
                if (typeof(Object).IsAssignableFrom(ft) || ft.IsPrimitive || ft.IsEnum)
                {
                    continue;
                }
                var value = f.GetValue(obj);
                if (value == null)
                {
                    value = NewDefault(ft, depth);
                    if (value == null)
                    {
                        continue;
                    }
                    f.SetValue(obj, value);
                }
                if (ft.IsArray || IsList(ft))
                {
                    FillElements((IList)value, ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0], depth, receivers);
                }
                else if (depth < MaxDepth && ft != typeof(string) && IsSerializableClassOrStruct(value.GetType()))
                {
                    Fill(value, depth + 1, receivers);
                    if (ft.IsValueType)
                    {
                        f.SetValue(obj, value);
                    }
                }
            }
            if (receivers != null && obj is ISerializationCallbackReceiver)
            {
                receivers.Add((ISerializationCallbackReceiver)obj);
            }
        }

        static void FillElements(IList list, Type element, int depth, List<ISerializationCallbackReceiver> receivers)
        {
            if (typeof(Object).IsAssignableFrom(element) || element.IsPrimitive || element.IsEnum)
            {
                return;
            }
            for (int i = 0; i < list.Count; i++)
            {
                var value = list[i];
                if (value == null)
                {
                    value = NewDefault(element, depth);
                    if (value == null)
                    {
                        continue;
                    }
                    list[i] = value;
                }
                if (depth < MaxDepth && element != typeof(string) && IsSerializableClassOrStruct(value.GetType()))
                {
                    Fill(value, depth + 1, receivers);
                    if (element.IsValueType)
                    {
                        list[i] = value;
                    }
                }
            }
        }
    }
}
