// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes built by the driver's registered builders, loaded at once or at frame end, and AsyncOperation. Written from what the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    internal static class SceneLoading
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
        internal static Scene active;
        internal static bool initDone, loading;

        internal static void Register(string name, Action build) => builders[name] = build;

        internal static AsyncOperation Request(string name, bool now)
        {
            if (!builders.ContainsKey(name))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var op = new AsyncOperation { scene = name, progress = now ? 0.9f : 0 };
            pending.Add(op);
            return op;
        }

        /// <summary>After each frame: an asynchronous load takes one frame to reach 0.9, then loads.</summary>
        internal static void RunPending()
        {
            foreach (AsyncOperation op in pending.ToArray())
            {
                if (op.progress < 0.9f) { op.progress = 0.9f; continue; }
                pending.Remove(op);
                Load(op.scene);
                op.progress = 1;
                op.isDone = true;
            }
        }

        internal static void Reset()
        {
            pending.Clear();
            active = default;
            initDone = loading = false;
        }

        internal static void Load(string name)
        {
            Action build = builders[name];
            loading = true;
            World.Clear(false);
            Scene old = active;
            active = new Scene(name);
            bool first = !initDone;
            initDone = true;
            if (first) RunInitializers(build, true);
            World.building++;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { World.building--; }
            GameObject[] made = World.built.ToArray();
            World.built.Clear();
            foreach (GameObject go in made) World.Refresh(go, false);
            if (first) RunInitializers(build, false);
            loading = false;
            SceneManager.Raise(old, active);
        }

        /// <summary>Calls the [RuntimeInitializeOnLoadMethod] static methods of the loaded assemblies (and those the builder's assembly uses).</summary>
        static void RunInitializers(Action build, bool beforeScene)
        {
            var seen = new HashSet<string>();
            var todo = new Stack<Assembly>(AppDomain.CurrentDomain.GetAssemblies().Append(build.Method.Module.Assembly));
            var all = new List<Assembly>();
            while (todo.Count > 0)
            {
                Assembly a = todo.Pop();
                if (!seen.Add(a.FullName) || a.FullName.StartsWith("System") || a.FullName.StartsWith("Microsoft")) continue;
                all.Add(a);
                foreach (AssemblyName r in a.GetReferencedAssemblies())
                    if (!seen.Contains(r.FullName) && !r.Name.StartsWith("System") && !r.Name.StartsWith("Microsoft"))
                        try { todo.Push(Assembly.Load(r)); } catch (Exception) { }
            }
            foreach (Assembly a in all.OrderBy(a => a.FullName))
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type t in types)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var attr = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                        if (attr == null || (attr.loadType == RuntimeInitializeLoadType.BeforeSceneLoad) != beforeScene) continue;
                        try { m.Invoke(null, null); }
                        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                    }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
        /// <summary>The scene's root objects in hierarchy order (DontDestroyOnLoad ones are not the scene's).</summary>
        public GameObject[] GetRootGameObjects() =>
            name != null && name == SceneLoading.active.name ? World.roots.Where(r => !r.destroyed && !r.dontDestroy).ToArray() : new GameObject[0];
    }

    public static class SceneManager
    {
        public static event Action<Scene, Scene> activeSceneChanged;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => SceneLoading.active;

        /// <summary>Loads at the end of the current frame (at once when called from outside the frame loop).</summary>
        public static void LoadScene(string sceneName)
        {
            if (World.inFrame || World.building > 0 || SceneLoading.loading || !SceneLoading.builders.ContainsKey(sceneName)) SceneLoading.Request(sceneName, true);
            else SceneLoading.Load(sceneName);
        }
        /// <summary>
        /// The mode argument is never read, and every load replaces the current scene. That matches
        /// Unity only for LoadSceneMode.Single, the one value defined here.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => SceneLoading.Request(sceneName, false);

        internal static void Raise(Scene old, Scene now)
        {
            activeSceneChanged?.Invoke(old, now);
            sceneLoaded?.Invoke(now, LoadSceneMode.Single);
        }
    }
}
