/*
 * Manages screen-level UI views through one static registry that every View shares. Show looks a
 * view up by its exact type and reuses a registered instance. If none exists, it loads a prefab
 * named after the type from Resources, instantiates it under a persistent root and registers it.
 * Showing a view can hide others on its layer, and showing or hiding toggles its child canvases
 * and raycasters and raises a static event.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FENMERO.Utilities.Pooling;

namespace FENMERO.UI
{
    [RequireComponent(typeof(Canvas), typeof(GraphicRaycaster))]
    public class View : MonoBehaviour
    {
        /// <summary>
        /// Raised by ShowView before its canvases and raycasters are enabled.
        /// </summary>
        public static event Action<View> OnViewDisplayed;
        public static event Action<View> OnViewHidden;
        
        /// <summary>
        /// Destroyed views compare equal to null, which is why lookups first strip null entries.
        /// </summary>
        protected static List<View> allViews = new List<View>();
        protected static Transform UIParent;

        public int layer;
        public bool hidesOthers = true;

        #region Unity Lifecycle
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy()
        {
            allViews.Remove(this);
            allViews.RemoveAll(q => q == null);
        }
        #endregion

        #region Component Managment
        protected virtual void SetChildrenEnabled<T>(bool enabled) where T : Behaviour
        {
            // Includes inactive children and this object's own components, and the pooled list
            // returns to the pool when the using block ends.
            using (PooledList<T> components = PooledList<T>.Get())
            {
                GetComponentsInChildren(true, components);

                for (int i = 0; i < components.Count; i++)
                    components[i].enabled = enabled;
            }
        }
        #endregion

        #region Navigation
        public void LoadView(View view)
        {
            // Only the argument's type matters, so an already registered instance of that type is
            // shown instead of the passed object.
            Show(view);
        }

        public virtual void ShowView()
        {
            // The check stops a second entry for views CreateView already added, while
            // scene-placed views join the registry here.
            if (!allViews.Contains(this))
                allViews.Add(this);

            // Cleanup
            allViews.RemoveAll(q => q == null);

            // Hide any view on the same layer except for the one you're trying to navigate to
            if (hidesOthers)
                for (int i = 0; i < allViews.Count; i++)
                    if (allViews[i] != this && allViews[i].layer == layer)
                        allViews[i].HideView();

            OnViewDisplayed?.Invoke(this);

            SetChildrenEnabled<Canvas>(true);
            SetChildrenEnabled<GraphicRaycaster>(true);
            enabled = true;
        }

        public virtual void HideView()
        {
            OnViewHidden?.Invoke(this);

            SetChildrenEnabled<Canvas>(false);
            SetChildrenEnabled<GraphicRaycaster>(false);
            enabled = false;
        }

        static View CreateView(View prefab)
        {
            if (UIParent == null)
            {
                UIParent = new GameObject("UIViews").transform;
                // Keeps the root, and so every created view, alive across scene loads.
                GameObject.DontDestroyOnLoad(UIParent.gameObject);
            }

            var view = Instantiate(prefab, UIParent);
            allViews.Add(view);
            view.ShowView();
            return view;
        }

        public static View LoadViewPrefab(Type type)
        {
            // For a class named MainMenu this loads UIViews/MainMenu from Resources, so the prefab
            // must carry a View at that path.
            return Resources.Load<View>($"UIViews/{type.Name}");
        }

        public static T Show<T>() where T : View
        {
            allViews.RemoveAll(q => q == null);

            // This is an exact type match, so a subclass instance does not satisfy T.
            var view = allViews.Find(q => q.GetType() == typeof(T));

            if (view != null)
            {
                view.ShowView();
                return (T)view;
            }
            else
                return (T)CreateView(LoadViewPrefab(typeof(T)));
        }

        public static View Show(View view)
        {
            allViews.RemoveAll(q => q == null);

            var type = view.GetType();
            var existingView = allViews.Find(q => q.GetType() == type);

            if (existingView != null)
            {
                existingView.ShowView();
                return existingView;
            }
            else
                return CreateView(LoadViewPrefab(type));
        }

        public static T Find<T>() where T : View
        {
            // Returns null when no view of exactly type T is registered, and never loads a prefab.
            return (T)allViews.Find(q => q.GetType() == typeof(T));
        }
        #endregion
    }
}
#pragma warning restore 1591
