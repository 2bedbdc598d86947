// Stand-in for Unity's rendering, sound and debug classes (Camera, Canvas, Mesh, Renderer, Material, Audio, Animator, GUI, Gizmos, Debug): nothing is drawn or heard, the values are only kept.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect => (float)Screen.width / Screen.height;

        // The first active, enabled camera tagged "MainCamera".
        public static Camera main => World.LiveComponents<Camera>(c => c.enabled && c.CompareTag("MainCamera")).FirstOrDefault();

        // Orthographic projection.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // The camera's rotation is ignored and only its position is used, unlike Unity, which
            // maps the point through the camera's full transform.
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
                               c.y + (p.y / Screen.height - 0.5f) * 2f * orthographicSize, c.z + p.z);
        }
    }

    public class Canvas : Behaviour { public RenderMode renderMode; }
    public class CanvasGroup : Behaviour { public float alpha = 1f; }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            // The rect argument is ignored and the result is always true, unlike Unity, which
            // returns false when the screen ray misses the rectangle's plane.
            worldPoint = cam ? cam.ScreenToWorldPoint(screenPoint) : (Vector3)screenPoint;
            return true;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        public Color[] colors = new Color[0];
        public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; colors = new Color[0]; }
        /// <summary>
        /// Both methods do nothing in this stub, unlike Unity, where RecalculateNormals and
        /// RecalculateBounds compute normals and bounds from the vertices and triangles.
        /// </summary>
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
    }

    public class MeshFilter : Component
    {
        Mesh m;
        public Mesh mesh { get => m ?? (m = new Mesh { name = "Mesh" }); set => m = value; }
    }

    public class Renderer : Component
    {
        Material m;
        // Made on first read, as Unity makes an instance.
        public Material material { get => m ?? (m = new Material { name = "Default-Material (Instance)" }); set => m = value; }
    }

    public class MeshRenderer : Renderer { }

    public class Material : Object { public Color color = new Color(1f, 1f, 1f); }
    public class Sprite : Object { }
    public class Texture : Object { }
    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        float mVolume = 1f;
        public float volume { get => mVolume; set => mVolume = Mathf.Clamp01(value); }
        public bool isPlaying { get; private set; }
        public List<AudioClip> clipsPlayed = new List<AudioClip>();   // every Play and PlayOneShot, in order

        /// <summary>
        /// isPlaying stays true until Stop is called, unlike Unity, where it turns false once a
        /// non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; Record(clip); }
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip c) => Record(c);

        void Record(AudioClip c)
        {
            clipsPlayed.Add(c);
            Host.SoundsPlayed.Add(c ? c.name : "null");
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    }

    public class ParticleEmitter : Component { public bool emit = true; }

    public class GUIStyle { }

    public static class GUI
    {
        public static bool Button(Rect position, string text) => Clicked(position);
        public static bool Button(Rect position, Texture image, GUIStyle style) => Clicked(position);

        // True when mouse button 0 went down this frame inside the rect; GUI y runs from the top.
        static bool Clicked(Rect r)
        {
            Vector3 m = Input.mousePosition;
            return Input.GetMouseButtonDown(0) && r.Contains(new Vector2(m.x, Screen.height - m.y));
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
    }
}
