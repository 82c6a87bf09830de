// Stand-in for the Unity engine, which these machines lack and which is not rebuilt. It holds only the
// members that FENMERO.UI.View and its host's part call, written from those calls, so that View runs
// on plain .NET. There are no scenes, frames or rendering.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable CS0660, CS0661 // == follows the engine: a destroyed object equals null.

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Copies the original's GameObject with its components' fields and its children, under parent,
        /// and returns the copy's counterpart of original.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if ((Object)original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");

            var component = (Component)(Object)original;
            GameObject source = component.gameObject;
            GameObject copy = Copy(source);
            copy.name = source.name + "(Clone)";
            copy.transform.parent = parent;
            return (T)(Object)copy.components[source.components.IndexOf(component)];
        }

        static GameObject Copy(GameObject source)
        {
            var copy = new GameObject(source.name);
            foreach (Component component in source.components.Skip(1))
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject).transform.parent = copy.transform;
            return copy;
        }

        public static void DontDestroyOnLoad(Object target) { }

        /// <summary>
        /// Sends OnDestroy to every MonoBehaviour on the object and its children, then marks them
        /// destroyed and takes the object off its parent.
        /// </summary>
        public static void Destroy(GameObject gameObject)
        {
            MarkDestroyed(gameObject);
            gameObject.transform.parent = null;
        }

        static void MarkDestroyed(GameObject gameObject)
        {
            foreach (Component component in gameObject.components)
            {
                if (component is MonoBehaviour)
                    component.GetType()
                        .GetMethod("OnDestroy", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        ?.Invoke(component, null);
                component.destroyed = true;
            }
            gameObject.destroyed = true;
            foreach (Transform child in gameObject.transform.children)
                MarkDestroyed(child.gameObject);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Add(typeof(Transform));
        }

        public Transform transform => (Transform)components[0];

        public T AddComponent<T>() where T : Component
        {
            return (T)Add(typeof(T));
        }

        Component Add(Type type)
        {
            // As the editor does, the components that [RequireComponent] names come along.
            foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>(true))
                foreach (Type requiredType in required.types)
                    if (!components.Any(requiredType.IsInstanceOfType))
                        Add(requiredType);

            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        /// <summary>
        /// Fills result with the T components of this object and all its descendants. Without active
        /// state every object counts, whatever includeInactive says.
        /// </summary>
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            result.Clear();
            AddComponentsInChildren(gameObject, result);
        }

        static void AddComponentsInChildren<T>(GameObject gameObject, List<T> result)
        {
            result.AddRange(gameObject.components.OfType<T>());
            foreach (Transform child in gameObject.transform.children)
                AddComponentsInChildren(child.gameObject, result);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour { }

    public class Canvas : Behaviour { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type[] types;

        public RequireComponent(Type type0, Type type1)
        {
            types = new[] { type0, type1 };
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>
        /// Places an asset (a prefab is its GameObject) at a path, as a Resources folder would hold it.
        /// </summary>
        public static void Place(string path, Object asset)
        {
            assets[path] = asset;
        }

        /// <summary>
        /// The asset at path, or for a GameObject its first T component; null when nothing is there.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            assets.TryGetValue(path, out Object asset);
            return asset as T ?? (asset as GameObject)?.components.OfType<T>().FirstOrDefault();
        }
    }
}
