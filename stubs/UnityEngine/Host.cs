// Stand-in for the Unity player loop: the host's controls (frame stepping, input, scenes, prefabs, records) and the frame order. Not Unity API.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    // Used by the example and the tests, never by the game's scripts.
    public static class Host
    {
        public static readonly List<string> SoundsPlayed = new List<string>();
        public static readonly List<string> OpenedUrls = new List<string>();
        public static readonly List<string> Screenshots = new List<string>();
        public static readonly List<string> AnalyticsCalls = new List<string>();
        public static bool QuitRequested { get; internal set; }

        // Drops every object at once (no OnDestroy) and resets time, input, screen, prefs, registrations, records and the paid marks of the IAP stand-in.
        public static void NewScene()
        {
            foreach (GameObject g in World.objects)
            {
                g.destroyed = true;
                foreach (Component c in g.comps) c.destroyed = true;
            }
            World.objects.Clear();
            World.routines.Clear();
            World.doomed.Clear();
            World.pendingScene = null;
            World.prefabs.Clear();
            World.scenes.Clear();
            Time.Reset();
            Input.Reset();
            Screen.width = 1136;
            Screen.height = 640;
            PlayerPrefs.DeleteAll();
            SoundsPlayed.Clear();
            OpenedUrls.Clear();
            Screenshots.Clear();
            AnalyticsCalls.Clear();
            QuitRequested = false;
            Prime31.IAP.ClearPaidForTest();
        }

        public static void Step(float dt = 1f / 60f)
        {
            Time.Advance(dt);
            World.Frame();
            Input.EndFrame();
        }

        public static void Steps(int frames, float dt = 1f / 60f)
        {
            for (int i = 0; i < frames; i++) Step(dt);
        }

        public static void SetKey(KeyCode key, bool down) => Input.Press(Input.keys, Input.keysDown, key, down);
        public static void SetButton(string name, bool down) => Input.Press(Input.buttons, Input.buttonsDown, name, down);
        public static void SetMouseButton(int button, bool down) => Input.Press(Input.mouse, Input.mouseDown, button, down);
        public static void SetAxis(string name, float value) => Input.axes[name] = value;
        public static void SetMousePosition(Vector3 pos) => Input.mousePosition = pos;
        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

        // The prefab becomes an asset: out of the scene, active, and never called.
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            GameObject root = prefab.transform.root.gameObject;
            root.asset = true;
            root.keep = false;
            prefab.activeSelfField = true;
            World.prefabs[path] = prefab;
        }

        public static void RegisterScene(string name, Action layout) => World.scenes[name] = layout;
    }

    internal static partial class World
    {
        internal static string pendingScene;
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        // The components of type T on active scene objects that pass the filter.
        internal static List<T> LiveComponents<T>(Predicate<T> keep) where T : Component
        {
            List<T> list = new List<T>();
            foreach (GameObject g in objects.ToArray())
                if (g.Live)
                    foreach (Component c in g.comps)
                        if (c is T t && keep(t)) list.Add(t);
            return list;
        }

        static List<MonoBehaviour> LiveBehaviours() => LiveComponents<MonoBehaviour>(mb => mb.live);

        static void Pass(string name)
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
                if (mb.live && mb.started && !mb.destroyed) Call(mb, name);
        }

        internal static void Frame()
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (!mb.live || mb.started || mb.destroyed) continue;
                mb.started = true;
                if (Call(mb, "Start") is IEnumerator e) StartRoutine(mb, e);
            }
            // FixedUpdate runs exactly once per Step here, whatever dt is, unlike Unity, which
            // runs it zero or more times per frame on a fixed timestep; no LateUpdate pass is made
            // either, while Unity calls LateUpdate after Update.
            Pass("FixedUpdate");
            Pass("Update");
            RunRoutines(false);
            Pass("OnGUI");
            RunRoutines(true);
            RunDestroys();
            LoadPendingScene();
        }

        static void LoadPendingScene()
        {
            if (pendingScene == null) return;
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject g in objects.ToArray())
                if (g.transform.par is null && !g.asset && !g.keep) Kill(g);
            Time.timeSinceLevelLoad = 0f;
            if (scenes.TryGetValue(name, out Action layout)) layout();
            else Debug.LogError("Scene '" + name + "' couldn't be loaded: no layout was registered with Host.RegisterScene.");
        }

        internal static List<Collider> Colliders() => LiveComponents<Collider>(c => c.enabled && !c.destroyed);
    }
}
