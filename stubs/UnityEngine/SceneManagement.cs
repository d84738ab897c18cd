// Stand-in for Unity's engine (UnityEngine.SceneManagement): scenes are built by the builders that the host
// registers for their names and build indexes (the scenes themselves are not written). LoadScene (single) destroys
// the objects of the loaded scenes and builds the new one at the next frame; LoadSceneAsync returns an
// AsyncOperation whose progress stops at 0.9 until allowSceneActivation.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's scene loading. Loads are queued and later built by ProcessLoads, which runs
    /// each registered builder with that scene set as the target for new objects. A single load
    /// first unloads every loaded scene. An async load holds at 0.9 progress until
    /// allowSceneActivation is true, then completes its AsyncOperation.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool isDoneValue;
        internal float progressValue;

        public bool isDone { get { return isDoneValue; } }
        public float progress { get { return progressValue; } }
        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            isDoneValue = true;
            progressValue = 1f;
            completed?.Invoke(this);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal readonly int handleValue;

        internal Scene(int handle) { handleValue = handle; }

        public int handle { get { return handleValue; } }
        public string name { get { return SceneManager.Info(handleValue)?.name; } }
        public int buildIndex { get { return SceneManager.Info(handleValue)?.buildIndex ?? -1; } }
        public bool IsValid() { return SceneManager.Info(handleValue) != null; }
        public GameObject[] GetRootGameObjects() { return Engine.RootsOfScene(handleValue).ToArray(); }

        public override bool Equals(object o) { return o is Scene s && s.handleValue == handleValue; }
        public override int GetHashCode() { return handleValue; }
    }

    public static class SceneManager
    {
        internal sealed class SceneInfo
        {
            public string name;
            public int buildIndex, handle;
        }

        sealed class Builder
        {
            public string name;
            public int buildIndex;
            public Action<Scene> build;
        }

        sealed class PendingLoad
        {
            public Builder builder;
            public LoadSceneMode mode;
            public AsyncOperation op;
            public int framesWaited;
        }

        static readonly List<Builder> builders = new List<Builder>();
        static readonly Dictionary<int, SceneInfo> scenes = new Dictionary<int, SceneInfo>();
        static readonly List<PendingLoad> pending = new List<PendingLoad>();
        static int nextHandle = 1;
        static int activeHandle;
        static int buildingHandle;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        /// <summary>Registers the builder of a scene: it creates the scene's objects and components (the host's part).</summary>
        public static void RegisterBuilder(string name, int buildIndex, Action<Scene> build)
        {
            builders.RemoveAll(b => b.name == name);
            builders.Add(new Builder { name = name, buildIndex = buildIndex, build = build });
        }

        internal static void ResetScenes()
        {
            scenes.Clear();
            pending.Clear();
            activeHandle = 0;
            buildingHandle = 0;
        }

        internal static SceneInfo Info(int handle)
        {
            return scenes.TryGetValue(handle, out var s) ? s : null;
        }

        internal static int CurrentTargetScene() { return buildingHandle != 0 ? buildingHandle : activeHandle; }

        public static Scene GetActiveScene() { return new Scene(activeHandle); }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scenes.ContainsKey(scene.handle)) return false;
            var old = GetActiveScene();
            activeHandle = scene.handle;
            activeSceneChanged?.Invoke(old, scene);
            return true;
        }

        public static Scene GetSceneByName(string name)
        {
            var s = scenes.Values.FirstOrDefault(i => i.name == name);
            return new Scene(s?.handle ?? 0);
        }

        static Builder Find(string name)
        {
            var b = builders.FirstOrDefault(x => x.name == name);
            if (b == null) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            return b;
        }

        static Builder Find(int index)
        {
            var b = builders.FirstOrDefault(x => x.buildIndex == index);
            if (b == null) throw new ArgumentException("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings");
            return b;
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Queue(Find(sceneName), mode, false); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Queue(Find(sceneBuildIndex), mode, false); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Queue(Find(sceneName), mode, true); }

        static AsyncOperation Queue(Builder b, LoadSceneMode mode, bool async)
        {
            var op = new AsyncOperation();
            pending.Add(new PendingLoad { builder = b, mode = mode, op = async ? op : null });
            return op;
        }

        /// <summary>Builds a scene at once (the host's first scene).</summary>
        public static Scene LoadSceneNow(int buildIndex) { return Build(Find(buildIndex), LoadSceneMode.Single); }

        internal static void ProcessLoads()
        {
            foreach (var p in pending.ToArray())
            {
                if (p.op != null)
                {
                    p.framesWaited++;
                    if (p.op.progressValue < 0.9f)
                    {
                        // Progress moves in fixed steps, not with real loading work: 0 becomes
                        // 0.45 after one pass and 0.9 after the next. The build then happens on
                        // the next pass at which activation is allowed.
                        p.op.progressValue = Math.Min(0.9f, p.op.progressValue + 0.45f);
                        continue;
                    }
                    if (!p.op.allowSceneActivation) continue;
                }
                pending.Remove(p);
                Build(p.builder, p.mode);
                p.op?.Complete();
            }
        }

        static Scene Build(Builder b, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var info in scenes.Values.ToArray()) Unload(info);
            }
            var infoNew = new SceneInfo { name = b.name, buildIndex = b.buildIndex, handle = nextHandle++ };
            scenes[infoNew.handle] = infoNew;
            var scene = new Scene(infoNew.handle);
            if (mode == LoadSceneMode.Single || activeHandle == 0) activeHandle = infoNew.handle;
            int previousBuilding = buildingHandle;
            buildingHandle = infoNew.handle;
            Engine.BeginBuild();
            try
            {
                b.build(scene);
            }
            catch (Exception e) { Engine.Report(e); }
            finally
            {
                buildingHandle = previousBuilding;
                Engine.EndBuild();
            }
            Time.LevelLoaded();
            var handlers = sceneLoaded;
            if (handlers != null)
                foreach (UnityAction<Scene, LoadSceneMode> h in handlers.GetInvocationList())
                    Engine.Safe(() => h(scene, mode));
            return scene;
        }

        static void Unload(SceneInfo info)
        {
            foreach (var root in Engine.RootsOfScene(info.handle)) Engine.DestroyNow(root);
            scenes.Remove(info.handle);
            if (activeHandle == info.handle) activeHandle = scenes.Keys.FirstOrDefault();
            var s = new Scene(info.handle);
            sceneUnloaded?.Invoke(s);
        }

        /// <summary>
        /// The scene is unloaded and the operation completed within this call, even for an unknown
        /// handle. In Unity, unloading finishes over later frames.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var op = new AsyncOperation();
            if (scenes.TryGetValue(scene.handle, out var info)) Unload(info);
            op.Complete();
            return op;
        }
    }
}
