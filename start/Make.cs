/*
 * Builds bare GameObjects and UI pieces for Scenes and Prefabs to fill in. Every helper goes
 * through Obj, so each new object is named, optionally parented and placed; UI adds a
 * RectTransform and can start the object hidden, and Text, Image and Button build on UI.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace GameStart
{
    /// <summary>
    /// Makes the objects a scene or prefab holds; UI objects are named after the field that holds
    /// them, or after the method their button calls.
    /// </summary>
    static class Make
    {
        public static GameObject Obj(string name, Transform parent = null, Vector3 position = default(Vector3))
        {
            var go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent);
            }
            // Set after parenting, so the position is relative to the parent, or a world position
            // when there is none.
            go.transform.localPosition = position;
            return go;
        }

        public static T Add<T>(string name, Transform parent = null, Vector3 position = default(Vector3)) where T : Component
        {
            return Obj(name, parent, position).AddComponent<T>();
        }

        public static GameObject UI(string name, Transform parent, bool active = true)
        {
            var go = Obj(name, parent);
            go.AddComponent<RectTransform>();
            go.SetActive(active);
            return go;
        }

        public static Text Text(string name, Transform parent, string text = "")
        {
            var t = UI(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Image Image(string name, Transform parent)
        {
            return UI(name, parent).AddComponent<Image>();
        }

        public static Button Button(string name, Transform parent, params Action[] onClick)
        {
            var go = UI(name, parent);
            var button = go.AddComponent<Button>();
            button.targetGraphic = go.AddComponent<Image>();
            foreach (var call in onClick)
            {
                // Listeners are added in argument order, and a click runs them in that order.
                button.onClick.AddListener(call);
            }
            return button;
        }

        public static Sprite Sprite(string name)
        {
            return new Sprite { name = name };
        }

        /// <summary>
        /// Sets a private [SerializeField] field, as a scene file does.
        /// </summary>
        public static void Serialized(object target, string field, object value)
        {
            // These flags find only fields declared on the object's own class, not private fields
            // of a base class; a wrong name makes GetField return null and SetValue throw
            // NullReferenceException.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
