// Stand-in for UnityEngine.SceneManagement (Unity engine): scenes built by code the host registers; Single/Additive loads, unloads, active scene, events.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }
    public enum UnloadSceneOptions { None = 0, UnloadAllEmbeddedSceneObjects = 1 }

    internal sealed class SceneData
    {
        static int nextHandle;
        public readonly int handle = ++nextHandle;
        public string name;
        public int buildIndex = -1;
        public bool isLoaded;
        public readonly List<GameObject> roots = new List<GameObject>();
    }

    public struct Scene : IEquatable<Scene>
    {
        readonly SceneData data;
        internal Scene(SceneData d) { data = d; }
        internal SceneData Data => data;
        public int handle => data?.handle ?? 0;
        public string name { get => data?.name; set { if (data != null) data.name = value; } }
        /// <summary>
        /// Built from the scene name under Assets/Scenes, not from the real asset path that Unity
        /// reports.
        /// </summary>
        public string path => data == null ? null : "Assets/Scenes/" + data.name + ".unity";
        public int buildIndex => data?.buildIndex ?? -1;
        public bool isLoaded => data != null && data.isLoaded;
        /// <summary>
        /// Always false, while Unity reports whether the scene has unsaved changes.
        /// </summary>
        public bool isDirty => false;
        public int rootCount => data?.roots.Count(g => !g.destroyed) ?? 0;
        public bool IsValid() => data != null;
        public GameObject[] GetRootGameObjects() => data == null ? new GameObject[0] : data.roots.Where(g => !g.destroyed).ToArray();
        public void GetRootGameObjects(List<GameObject> rootGameObjects) { rootGameObjects.Clear(); rootGameObjects.AddRange(GetRootGameObjects()); }
        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public bool Equals(Scene o) => handle == o.handle;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => handle;
        public override string ToString() => name;
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action<Scene> build)> registered = new List<(string, Action<Scene>)>();
        static readonly List<SceneData> loaded = new List<SceneData>();
        static readonly List<(AsyncOperation op, Action action)> pending = new List<(AsyncOperation, Action)>();
        static SceneData active, dontDestroy, untitled;
        internal static SceneData building;
        internal static readonly List<GameObject> buildCreated = new List<GameObject>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        static SceneManager() { ResetAll(); }

        internal static void ResetAll()
        {
            registered.Clear(); loaded.Clear(); pending.Clear(); buildCreated.Clear();
            building = null; dontDestroy = null;
            sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null;
            untitled = new SceneData { name = "Untitled", isLoaded = true };
            loaded.Add(untitled);
            active = untitled;
        }

        public static void RegisterScene(string name, Action<Scene> build)
        {
            int i = registered.FindIndex(r => r.name == name);
            if (i >= 0) registered[i] = (name, build); else registered.Add((name, build));
        }

        internal static SceneData SceneForNewObjects(GameObject go) => building ?? active;

        internal static void MoveToDontDestroy(GameObject go)
        {
            if (dontDestroy == null) { dontDestroy = new SceneData { name = "DontDestroyOnLoad", isLoaded = true }; }
            if (go.sceneData == dontDestroy) return;
            go.sceneData?.roots.Remove(go);
            go.SetSceneRecursive(dontDestroy);
            dontDestroy.roots.Add(go);
        }

        public static int sceneCount => loaded.Count;
        /// <summary>
        /// Counts the scenes added through RegisterScene rather than the project's Build Settings
        /// list.
        /// </summary>
        public static int sceneCountInBuildSettings => registered.Count;
        public static Scene GetActiveScene() => new Scene(active);
        public static bool SetActiveScene(Scene scene)
        {
            var d = scene.Data;
            if (d == null || !d.isLoaded || d == dontDestroy) return false;
            if (d == active) return true;
            var old = active; active = d;
            activeSceneChanged?.Invoke(new Scene(old), new Scene(d));
            return true;
        }
        public static Scene GetSceneAt(int index) => new Scene(loaded[index]);
        public static Scene GetSceneByName(string name) => new Scene(loaded.FirstOrDefault(s => s.name == name));
        public static Scene GetSceneByBuildIndex(int buildIndex) => new Scene(loaded.FirstOrDefault(s => s.buildIndex == buildIndex));

        internal static int BuildIndexOf(string name) => registered.FindIndex(r => r.name == name);
        internal static string NameOfIndex(int buildIndex) => NameOf(buildIndex);
        static string NameOf(int buildIndex) => buildIndex >= 0 && buildIndex < registered.Count ? registered[buildIndex].name : null;

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => LoadScene(NameOf(sceneBuildIndex) ?? "#" + sceneBuildIndex, mode);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Queue(sceneName, mode);

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => LoadSceneAsync(NameOf(sceneBuildIndex) ?? "#" + sceneBuildIndex, mode);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Queue(sceneName, mode);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneParameters parameters) => Queue(sceneName, parameters.loadSceneMode);

        static AsyncOperation Queue(string sceneName, LoadSceneMode mode)
        {
            int idx = registered.FindIndex(r => r.name == sceneName);
            if (idx < 0)
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            var op = new AsyncOperation();
            pending.Add((op, () => DoLoad(idx, mode)));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex));
        /// <summary>
        /// The options argument is ignored by both overloads that take one, so embedded scene
        /// objects are never unloaded separately.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName, UnloadSceneOptions options) => UnloadSceneAsync(GetSceneByName(sceneName));
        public static AsyncOperation UnloadSceneAsync(Scene scene, UnloadSceneOptions options) => UnloadSceneAsync(scene);
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var d = scene.Data;
            if (d == null || !d.isLoaded || d == dontDestroy || loaded.Count(s => s != dontDestroy) <= 1)
            {
                Debug.LogError("Scene to unload is invalid");
                return null;
            }
            var op = new AsyncOperation();
            pending.Add((op, () => Unload(d)));
            return op;
        }

        // runs queued loads and unloads at the start of a frame; an operation waiting for allowSceneActivation stays at 0.9
        internal static void ProcessPending()
        {
            foreach (var p in pending.ToArray())
            {
                var op = p.op;
                if (!op.allowSceneActivation) { op.progress = 0.9f; continue; }
                pending.Remove(p);
                p.action();
                op.Complete();
            }
        }

        static void DoLoad(int idx, LoadSceneMode mode)
        {
            var (name, build) = registered[idx];
            if (mode == LoadSceneMode.Single)
                foreach (var s in loaded.ToArray()) if (s != dontDestroy) Unload(s);
            var data = new SceneData { name = name, buildIndex = idx, isLoaded = true };
            loaded.Add(data);
            var prevBuilding = building;
            var created = buildCreated.ToList();
            buildCreated.Clear();
            building = data;
            try { build?.Invoke(new Scene(data)); }
            catch (Exception ex) { Debug.LogException(ex); }
            finally { building = prevBuilding; }
            var objs = buildCreated.ToList();
            buildCreated.Clear(); buildCreated.AddRange(created);
            foreach (var go in objs) go.deferred = false;
            if (mode == LoadSceneMode.Single || active == null || !active.isLoaded) SetActive(data);
            foreach (var go in objs)
                if (!go.destroyed && go.activeInHierarchy) go.ActivateOwnComponents();
            sceneLoaded?.Invoke(new Scene(data), mode);
        }

        static void SetActive(SceneData d)
        {
            var old = active; active = d;
            if (old != d) activeSceneChanged?.Invoke(new Scene(old), new Scene(d));
        }

        static void Unload(SceneData d)
        {
            if (!d.isLoaded) return;
            foreach (var go in d.roots.ToArray()) if (!go.destroyed) Object.DestroyNow(go);
            d.isLoaded = false;
            loaded.Remove(d);
            if (active == d) active = loaded.FirstOrDefault(s => s != dontDestroy);
            sceneUnloaded?.Invoke(new Scene(d));
        }
    }

    public static class SceneUtility
    {
        public static int GetBuildIndexByScenePath(string scenePath) => SceneManager.BuildIndexOf(System.IO.Path.GetFileNameWithoutExtension(scenePath ?? ""));
        /// <summary>
        /// Builds the path from the registered name under Assets/Scenes, not from the path listed
        /// in Build Settings.
        /// </summary>
        public static string GetScenePathByBuildIndex(int buildIndex) { var n = SceneManager.NameOfIndex(buildIndex); return n == null ? "" : "Assets/Scenes/" + n + ".unity"; }
    }

    public struct LoadSceneParameters
    {
        public LoadSceneMode loadSceneMode;
        public LoadSceneParameters(LoadSceneMode mode) { loadSceneMode = mode; }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        bool allow = true;
        public bool isDone { get; private set; }
        public float progress { get; internal set; }
        /// <summary>
        /// Stored but never read, so unlike in Unity it has no effect on the order in which
        /// operations finish.
        /// </summary>
        public int priority { get; set; }
        public bool allowSceneActivation { get => allow; set => allow = value; }
        public event Action<AsyncOperation> completed
        {
            add { if (isDone) value(this); else completedHandlers += value; }
            remove { completedHandlers -= value; }
        }
        Action<AsyncOperation> completedHandlers;
        internal void Complete()
        {
            progress = 1f; isDone = true;
            completedHandlers?.Invoke(this);
        }
    }
}
