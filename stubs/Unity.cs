// Stand-in for the Unity engine (a host these machines lack): the members Mission01 calls, and the loop's part
// a game plays (the frame's time and key, named GameObjects and their components). Nothing is rendered.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode { None = 0, F11 = 292 }

    public static class Time
    {
        /// <summary>
        /// This is settable here so the host can set each frame's time; Unity's Time.time is
        /// read-only.
        /// </summary>
        public static float time { get; set; }
    }

    public static class Input
    {
        public static KeyCode keyPressed { get; set; } // the key pressed in this frame

        public static bool GetKeyDown(KeyCode key) => key == keyPressed;
    }

    public class Component { }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(string methodName)
        {
            // This runs the routine to its end at once, while Unity resumes a coroutine over later
            // frames.
            var routine = (IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null);
            while (routine.MoveNext()) { }
        }
    }

    public class GameObject
    {
        private static readonly Dictionary<string, GameObject> scene = new();
        private readonly List<Component> components = new();

        public GameObject(string name) => scene[name] = this;

        public static GameObject Find(string name) => scene.GetValueOrDefault(name);

        /// <summary>
        /// This removes the object at once, while Unity destroys it at the end of the frame.
        /// </summary>
        public static void Destroy(GameObject gameObject) => scene.Remove(scene.First(named => named.Value == gameObject).Key);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            components.Add(component);
            typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
            return component;
        }
    }

    public class SkinnedMeshRenderer : Component
    {
        public Material material { get; } = new Material();
    }

    public class Material
    {
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureScale { get; set; } = new Vector2(1, 1);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) => (this.x, this.y) = (x, y);
    }

    public class Texture
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) => (this.width, this.height) = (width, height);

        public bool LoadImage(byte[] data) // the size from the PNG header; no pixels are decoded
        {
            (width, height) = (BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20)));
            return true;
        }
    }
}
