// What a Unity scene file holds, as code: objects, components with their [SerializeField] values,
// UnityEvents wired to public methods, and placeholder art. Builders never call a script's methods.
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static class SceneKit
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        /// <summary>Adds a component and sets its serialized fields, as the inspector would.</summary>
        public static T Add<T>(GameObject go, params (string field, object value)[] values) where T : Component
        {
            var component = go.GetComponent<T>() ?? go.AddComponent<T>();
            foreach (var (field, value) in values) Set(component, field, value);
            return component;
        }

        public static void Set(object target, string field, object value)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetField(field, Fields);
                if (info == null) continue;
                info.SetValue(target, Convert(value, info.FieldType));
                return;
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>Arrays are given as object[]; they become arrays of the field's element type.</summary>
        static object Convert(object value, Type type)
        {
            if (value is object[] items && type.IsArray && type != typeof(object[]))
            {
                var array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(Convert(items[i], type.GetElementType()), i);
                return array;
            }
            if (value is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            if (value is Component c && type == typeof(GameObject)) return c.gameObject;
            return value;
        }

        /// <summary>A [Serializable] value of a (possibly private, nested) class, with its fields set, as a scene
        /// file gives it: made by its parameterless constructor, or by none when it has only ones for code.</summary>
        public static object Make(Type type, params (string field, object value)[] values)
        {
            var item = type.GetConstructor(Fields, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            foreach (var (field, value) in values) Set(item, field, value);
            return item;
        }

        public static Type Nested(Type outer, string name) => outer.GetNestedType(name, BindingFlags.Public | BindingFlags.NonPublic);

        /// <summary>A blank sprite of the given size in world units (100 pixels a unit).</summary>
        public static UnityEngine.Sprite Blank(float width, float height, string name = "blank")
        {
            var texture = new Texture2D(Mathf.Max(1, (int)(width * 100)), Mathf.Max(1, (int)(height * 100)));
            var sprite = UnityEngine.Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100);
            sprite.name = name;
            return sprite;
        }

        public static SpriteRenderer Sprite(GameObject go, float width, float height, int order = 0)
        {
            var renderer = Add<SpriteRenderer>(go);
            renderer.sprite = Blank(width, height, go.name);
            renderer.sortingOrder = order;
            return renderer;
        }

        /// <summary>A skeleton with placeholder data: the clips (name, length) and skins the scripts play.</summary>
        public static SkeletonAnimation Spine(GameObject go, (string clip, float length)[] clips, params string[] skins)
        {
            var data = new SkeletonDataAsset();
            foreach (var (clip, length) in clips) data.AddAnimation(clip, length);
            foreach (var skin in skins) data.AddSkin(skin);
            return Add<SkeletonAnimation>(go, ("skeletonDataAsset", data));
        }

        public static Camera MainCamera(float size = 5)
        {
            var go = Obj("Main Camera");
            go.tag = "MainCamera";
            go.transform.position = new Vector3(0, 0, -10);
            var camera = go.AddComponent<Camera>();
            camera.orthographicSize = size;
            return camera;
        }

        public static Canvas Canvas(string name = "Canvas") => new GameObject(name, typeof(RectTransform)).AddComponent<Canvas>();

        /// <summary>A UI object at a screen-pixel offset from its parent's centre.</summary>
        public static RectTransform Ui(string name, Transform parent, float x, float y, float width, float height)
        {
            var go = new GameObject(name, typeof(RectTransform));
            var rect = (RectTransform)go.transform;
            rect.SetParent(parent, false);
            rect.sizeDelta = new Vector2(width, height);
            rect.anchoredPosition = new Vector2(x, y);
            return rect;
        }

        public static Button Button(string name, Transform parent, float x, float y, UnityAction onClick = null, float width = 200, float height = 100)
        {
            var button = Clickable<Button>(name, parent, x, y, width, height);
            if (onClick != null) button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>A UI image of the given size with a click component (OpenURL, GoToSceneButton, ...).</summary>
        public static T Clickable<T>(string name, Transform parent, float x, float y, float width = 200, float height = 100) where T : Component
        {
            var go = Ui(name, parent, x, y, width, height).gameObject;
            go.AddComponent<Image>();
            return go.AddComponent<T>();
        }

        public static Text Label(string name, Transform parent, float x, float y, string text = "")
        {
            var label = Ui(name, parent, x, y, 300, 80).gameObject.AddComponent<Text>();
            label.text = text;
            return label;
        }

        /// <summary>The NextLevel panel on its own canvas above the scene's: hidden until shown, with its next button.</summary>
        public static global::NextLevel NextLevelPanel()
        {
            var canvas = Canvas("NextLevelCanvas");
            canvas.sortingOrder = 10;
            var container = Ui("Container", canvas.transform, 0, 0, 1920, 1080);
            container.gameObject.AddComponent<Image>().color = new Color(0, 0, 0, 0.5f);
            var content = Ui("Content", container, 0, 0, 800, 600);
            container.gameObject.SetActive(false);
            return Add<global::NextLevel>(canvas.gameObject, ("m_Container", container.gameObject), ("m_Content", content),
                ("m_NextButton", Button("NextButton", content, 0, -150)));
        }

        public static GameObject Prefab(GameObject go)
        {
            Driver.MakePrefab(go);
            return go;
        }
    }
}
