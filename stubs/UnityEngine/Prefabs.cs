// Stand-in for the Unity engine: Instantiate copies a whole prefab (objects, components, field
// values), with references inside the copy pointing at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Prefabs
    {
        internal static Object Instantiate(Object original)
        {
            if (original is ScriptableObject so) return (Object)CopyPlain(so, new Dictionary<object, object>());
            // Any other Object, such as a Material, fails this cast with InvalidCastException,
            // while Unity's Instantiate clones it.
            var sourceGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy;
            using (Player.Deferred())
            {
                copy = CloneTree(sourceGo, null, map);
                copy.name = sourceGo.name + "(Clone)";
                foreach (var pair in map)
                    if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            }
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            if (!src.activeSelf) go.SetActive(false);
            map[src] = go;
            map[src.transform] = go.transform;
            var st = src.rect; var dt = go.rect;
            if (parent != null) dt.SetParent(parent, false);
            dt.localPosition = st.localPosition; dt.localScale = st.localScale; dt.rotation = st.rotation;
            dt.anchoredPosition = st.anchoredPosition; dt.sizeDelta = st.sizeDelta;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = go.AddComponent(c.GetType());
                map[c] = nc;
            }
            foreach (var child in src.rect.children) CloneTree(child.gameObject, dt, map);
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in Serialization.Fields(src.GetType()))
                f.SetValue(dst, Remap(f.GetValue(src), map));
            if (src is Behaviour b) ((Behaviour)dst).enabled = b.enabled;
        }

        internal static object Remap(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case string _: return value;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Delegate d: return d;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Remap(a.GetValue(i), map), i);
                    return arr;
                case IList list when value.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) nl.Add(Remap(item, map));
                    return nl;
                case UnityEngine.Events.UnityEventBase ev: return ev.Copy(map);
            }
            var t = value.GetType();
            if (t.IsClass && t.IsSerializable && t.GetConstructor(Type.EmptyTypes) != null && Serialization.Scripted(t)) return CopyPlain(value, map);
            return value;
        }

        static object CopyPlain(object src, Dictionary<object, object> map)
        {
            var dst = Activator.CreateInstance(src.GetType(), true);
            CopyFields(src, dst, map);
            return dst;
        }
    }
}
