// A plain stand-in for the Unity engine: objects, game objects and components, as src/Scripts uses them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
    public class Object
    {
        private string ownName;
        private bool destroyed;

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        private static bool IsNull(Object obj) => ReferenceEquals(obj, null) || obj.destroyed;

        public virtual string name { get => ownName; set => ownName = value; }

        // Immediate here, unlike the engine's end of frame: removes a component, or all of a GameObject's.
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            if(obj is GameObject go)
            {
                foreach(var component in go.components.ToArray())
                    Destroy(component);
            }
            else if(obj is Component component && component.gameObject.components.Remove(component))
            {
                GameObject.Invoke(component, "OnDestroy");
            }
        }
    }
#pragma warning restore CS0660, CS0661

    public class ScriptableObject : Object
    {
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
        }

        // Like the engine, this runs no Awake: the host writes the serialized fields first, then sends it.
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        internal T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        // The engine's call of Awake, Start, Update or OnDestroy on each component that has the method.
        public void SendMessage(string methodName)
        {
            foreach(var component in components.ToArray())
                Invoke(component, methodName);
        }

        internal static void Invoke(Component component, string methodName)
        {
            for(var type = component.GetType(); type != null; type = type.BaseType)
            {
                var method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if(method != null)
                {
                    method.Invoke(component, null);
                    return;
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponents<T>().FirstOrDefault();
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        // Nothing here builds a hierarchy: the children are the GameObject itself.
        public T GetComponentInChildren<T>()
        {
            return GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponents<T>();
        }
    }

    public class MonoBehaviour : Component
    {
    }
}
