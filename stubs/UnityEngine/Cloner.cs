// Stand-in for Unity's Instantiate: clones a GameObject's whole hierarchy and copies the
// serialized fields of its scripts (public or [SerializeField], of a serializable type);
// references into the original hierarchy point into the clone. OnAfterDeserialize runs on the
// clone before Awake.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Type[] Bases = { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            Lifecycle.Suspended++;
            GameObject root;
            try
            {
                root = CloneTree(source, map);
                foreach (var pair in map.ToList())
                {
                    if (pair.Key is Component component && !(component is Transform)) CopyFields(component, pair.Value, map);
                }

                root.name = source.name + "(Clone)";
                root.transform.SetParent(parent, false);
            }
            finally
            {
                Lifecycle.Suspended--;
            }

            Deserialized(Lifecycle.Subtree(root));
            Lifecycle.Refresh(root);
            return (T)map[original];
        }

        internal static void Deserialized(IEnumerable<GameObject> objects)
        {
            foreach (var receiver in objects.SelectMany(go => go.components).OfType<ISerializationCallbackReceiver>().ToList())
                receiver.OnAfterDeserialize();
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { active = source.active };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                if (component is Behaviour behaviour) ((Behaviour)copy).enabled = behaviour.enabled;
                go.Attach(copy);
                map[component] = copy;
            }

            foreach (var child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (var type = source.GetType(); !Bases.Contains(type); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsNotSerialized || !(field.IsPublic || field.IsDefined(typeof(SerializeField)))) continue;
                    if (!Serializable(field.FieldType)) continue;
                    field.SetValue(target, Clone(field.GetValue(source), map));
                }
            }
        }

        private static bool Serializable(Type type)
        {
            if (type.IsArray) return Serializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(type.GetGenericArguments()[0]);
            return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type);
        }

        private static object Clone(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object obj:
                    return map.TryGetValue(obj, out var copy) ? copy : obj;
                case string _:
                    return value;
                case Array array:
                {
                    var result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (var i = 0; i < array.Length; i++) result.SetValue(Clone(array.GetValue(i), map), i);
                    return result;
                }
                case IList list:
                {
                    var result = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list) result.Add(Clone(item, map));
                    return result;
                }
            }

            if (value.GetType().IsValueType) return value;
            var instance = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, instance, map);
            return instance;
        }
    }
}
