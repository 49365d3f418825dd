// Stand-in for Unity's Instantiate: copies a hierarchy (or scriptable object / asset) and its serialized fields, references inside pointing at the copy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class ObjectCloner
    {
        const int MaxDepth = 10;

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if ((object)original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            original.EnsureAlive();
            var map = new Dictionary<Object, Object>();
            var go = original as GameObject;
            var comp = original as Component;
            if ((object)go != null || (object)comp != null)
            {
                var root = CloneHierarchy(go ?? comp.m_GameObject, parent, position, rotation, map);
                return (object)go != null ? root : map[comp];
            }
            if (original is ScriptableObject)
            {
                var so = (ScriptableObject)SerializedFields.NewInstance(original.GetType());
                so.Register();
                map[original] = so;
                CopyObject(original, so, map);
                so.m_Name = original.m_Name + "(Clone)";
                so.hideFlags = original.hideFlags;
                Lifecycle.InitScriptableObject(so);
                return so;
            }
            // a plain asset (mesh, material...): its own copy of the data it holds
            var copy = original.ShallowCopy();
            map[original] = copy;
            CopyFields(original, copy, map, 0);
            copy.m_Name = original.m_Name + "(Clone)";
            return copy;
        }

        static GameObject CloneHierarchy(GameObject source, Transform parent, Vector3? position, Quaternion? rotation, Dictionary<Object, Object> map)
        {
            var sources = new List<GameObject>();
            GameObject.AddHierarchy(source, sources);
            var clones = new List<GameObject>();
            foreach (var g in sources)
            {
                var ng = new GameObject(g.m_Name, false);
                if (g.m_Transform is RectTransform)
                {
                    ng.m_Transform.ReplaceWithRectTransform();
                }
                ng.tag = g.tag;
                ng.layer = g.layer;
                ng.hideFlags = g.hideFlags;
                ng.m_ActiveSelf = g.m_ActiveSelf;
                CopyTransform(g.m_Transform, ng.m_Transform);
                map[g] = ng;
                map[g.m_Transform] = ng.m_Transform;
                foreach (var c in g.m_Components)
                {
                    if (c is Transform)
                    {
                        continue;
                    }
                    var nc = (Component)SerializedFields.NewInstance(c.GetType());
                    nc.m_GameObject = ng;
                    ng.m_Components.Add(nc);
                    nc.Register();
                    map[c] = nc;
                }
                clones.Add(ng);
            }
            for (int i = 1; i < sources.Count; i++)
            {
                var p = (Transform)map[sources[i].m_Transform.m_Parent];
                var t = clones[i].m_Transform;
                t.m_Parent = p;
                p.m_Children.Add(t);
            }
            foreach (var pair in new List<KeyValuePair<Object, Object>>(map))
            {
                var c = pair.Key as Component;
                if ((object)c != null && !(c is Transform))
                {
                    CopyObject(c, pair.Value, map);
                    var b = c as Behaviour;
                    if ((object)b != null)
                    {
                        ((Behaviour)pair.Value).m_Enabled = b.m_Enabled;
                    }
                }
            }

            var root = clones[0];
            var rt = root.m_Transform;
            root.m_Name = source.m_Name + "(Clone)";
            if (parent != null)
            {
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
                if (position.HasValue)
                {
                    rt.position = position.Value;
                    rt.rotation = rotation.Value;
                }
            }
            else
            {
                SceneManagement.SceneManager.AddRoot(root, SceneManagement.SceneManager.SceneForNewObject());
                rt.m_LocalPosition = position ?? source.m_Transform.position;
                rt.m_LocalRotation = rotation ?? source.m_Transform.rotation;
            }
            if (root.activeInHierarchy)
            {
                Lifecycle.ActivateHierarchy(root);
            }
            return root;
        }

        static void CopyTransform(Transform from, Transform to)
        {
            to.m_LocalPosition = from.m_LocalPosition;
            to.m_LocalRotation = from.m_LocalRotation;
            to.m_LocalScale = from.m_LocalScale;
            var rf = from as RectTransform;
            var rto = to as RectTransform;
            if ((object)rf != null && (object)rto != null)
            {
                rto.m_SizeDelta = rf.m_SizeDelta;
                rto.m_Pivot = rf.m_Pivot;
            }
        }

        // As Unity's serialize-then-deserialize: OnBeforeSerialize on the source, the fields, defaults, OnAfterDeserialize.
        static void CopyObject(object from, object to, Dictionary<Object, Object> map)
        {
            Callback(from as ISerializationCallbackReceiver, true);
            CopyFields(from, to, map, 0);
            SerializedFields.FillDefaults(to, false);
            Callback(to as ISerializationCallbackReceiver, false);
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in SerializedFields.ForClone(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            var o = value as Object;
            if ((object)o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            var t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string)
            {
                return value;
            }
            if (depth >= MaxDepth)
            {
                return null;
            }
            if (t.IsArray)
            {
                var a = (Array)value;
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                }
                return r;
            }
            if (SerializedFields.IsList(t))
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)value)
                {
                    r.Add(CopyValue(e, map, depth + 1));
                }
                return r;
            }
            // Unity's serializer does not keep Dictionary fields, so a Unity clone does not carry
            // their contents; here a Dictionary that reaches this step is copied entry by entry,
            // with keys and values mapped like any other value.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var r = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in (IDictionary)value)
                {
                    r[CopyValue(e.Key, map, depth + 1)] = CopyValue(e.Value, map, depth + 1);
                }
                return r;
            }
            if (t.IsValueType && (t.Namespace ?? "").StartsWith("UnityEngine"))
            {
                return value;
            }
            if (SerializedFields.IsSerializableClassOrStruct(t))
            {
                Callback(value as ISerializationCallbackReceiver, true);
                var r = t.IsValueType ? System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(value) : SerializedFields.NewInstance(t);
                CopyFields(value, r, map, depth + 1);
                Callback(r as ISerializationCallbackReceiver, false);
                return r;
            }
            return value;
        }

        static void Callback(ISerializationCallbackReceiver receiver, bool before)
        {
            if (receiver == null)
            {
                return;
            }
            try
            {
                if (before)
                {
                    receiver.OnBeforeSerialize();
                }
                else
                {
                    receiver.OnAfterDeserialize();
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
