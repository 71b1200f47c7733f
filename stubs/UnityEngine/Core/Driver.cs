// Stand-in for the Unity player's loop: the public driver with which the host and the tests register and load scenes, run frames and give input. Written from what the host and tests call.
using System;

namespace UnityEngine
{
    public static class Driver
    {
        static Vector2 pointer;

        /// <summary>Length of one frame in unscaled seconds.</summary>
        const float FrameTime = 1 / 60f;
        static string prefsFile;
        /// <summary>File PlayerPrefs are kept in (null: memory only); setting it starts a store read from that file on first use.</summary>
        public static string PrefsFile { get => prefsFile; set { prefsFile = value; PlayerPrefs.Reset(); } }
        /// <summary>Set by Application.Quit: no frame runs after that one, and the host ends; Reset clears it.</summary>
        public static bool QuitRequested { get; internal set; }
        public static RuntimePlatform Platform { get => Application.platform; set => Application.platform = value; }

        public static event Action<LogType, string> Logged;
        internal static void RaiseLogged(LogType type, string text) => Logged?.Invoke(type, text);
        /// <summary>Raised when an AudioSource starts playing a clip.</summary>
        public static event Action<AudioSource> SoundStarted;
        internal static void RaiseSoundStarted(AudioSource source) => SoundStarted?.Invoke(source);

        /// <summary>A fresh world: every object destroyed (prefabs too), time, input, screen, platform and PlayerPrefs as at start;
        /// registered scenes stay, and [RuntimeInitializeOnLoadMethod] methods run again before the next scene load.</summary>
        public static void Reset()
        {
            World.Clear(true);
            SceneLoading.Reset();
            Time.Reset();
            Input.Reset();
            pointer = Vector2.zero;
            Screen.width = 1920;
            Screen.height = 1080;
            Application.platform = RuntimePlatform.Android;
            PrefsFile = null;
            QuitRequested = false;
            Resources.Reset();
            Physics2D.Reset();
            EventSystems.EventSystem.Reset();
            AudioSource.Reset();
            Playables.PlayableDirector.Reset();
        }

        public static void RegisterScene(string name, Action build) => SceneLoading.Register(name, build);

        /// <summary>Registers the scene and loads it at once.</summary>
        public static void LoadScene(string name, Action build)
        {
            SceneLoading.Register(name, build);
            SceneLoading.Load(name);
        }

        /// <summary>Turns a built object into a prefab asset: out of the scene, silent, survives scene loads; Instantiate gives live copies.</summary>
        public static void MakePrefab(GameObject go)
        {
            go.tr.SetParent(null, true);
            World.roots.Remove(go);
            go.prefab = true;
            World.prefabs.Add(go);
        }

        /// <summary>One frame; none once the game has quit.</summary>
        public static void Step() { if (!QuitRequested) World.Frame(FrameTime); }
        /// <summary>The number of vertices of the graphic's last built mesh (after its mesh effects).</summary>
        public static int VertexCount(UI.Graphic graphic) => graphic.mesh.Count;
        /// <summary>Runs frames until that much unscaled time has passed.</summary>
        public static void Run(float seconds)
        {
            float end = Time.unscaledTime + seconds - FrameTime / 2;
            while (Time.unscaledTime < end && !QuitRequested) Step();
        }
        /// <summary>Runs frames until the condition holds (true) or maxSeconds of unscaled time have passed (false).</summary>
        public static bool RunUntil(Func<bool> cond, float maxSeconds)
        {
            float end = Time.unscaledTime + maxSeconds;
            while (!cond())
            {
                if (Time.unscaledTime >= end || QuitRequested) return false;
                Step();
            }
            return true;
        }

        public static void PointerDown(Vector2 position) => Input.pointerEvents.Enqueue((true, pointer = position));
        public static void PointerMove(Vector2 position) => Input.pointerEvents.Enqueue((null, pointer = position));
        public static void PointerUp() => Input.pointerEvents.Enqueue((false, pointer));
        /// <summary>Pointer down on the object's screen point, a frame, pointer up, a frame.</summary>
        public static void Tap(GameObject go)
        {
            PointerDown(ScreenPointOf(go));
            Step();
            PointerUp();
            Step();
        }
        /// <summary>The key is down during the next frame.</summary>
        public static void PressKey(KeyCode key) => Input.keysPending.Add(key);

        /// <summary>UI: the centre of its RectTransform (seen by the main camera on a world-space canvas); otherwise the main camera's view of its collider centre or position.</summary>
        public static Vector2 ScreenPointOf(GameObject go)
        {
            bool ui = go.transform is RectTransform;
            if (ui && go.GetComponentInParent<Canvas>() is not { renderMode: RenderMode.WorldSpace }) return go.transform.position;
            Collider2D col = go.GetComponent<Collider2D>();
            Vector3 world = ui || col == null ? go.transform.position : col.bounds.center;
            return Camera.main != null ? (Vector2)Camera.main.WorldToScreenPoint(world) : (Vector2)world;
        }
    }
}
