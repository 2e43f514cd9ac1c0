// Stands in for the engine's scene loading (UnityEngine.SceneManagement.SceneManager). A plain stand-in: the host
// registers one builder per scene index (the engine's list of scenes); loading destroys the current scene's root
// objects (except DontDestroyOnLoad ones) and calls the builder. Not the engine's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly List<(int index, AsyncOperation op)> pending = new List<(int, AsyncOperation)>();

        public static void RegisterScene(int index, Action build) { builders[index] = build; }

        // Done at the start of the next frame (EngineLoop.Step).
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation();
            pending.Add((sceneBuildIndex, op));
            return op;
        }

        internal static bool HasPending => pending.Count > 0;

        internal static void RunPending()
        {
            while (pending.Count > 0)
            {
                var p = pending[0];
                pending.RemoveAt(0);
                Load(p.index);
                p.op.isDone = true;
            }
        }

        internal static void Clear()
        {
            builders.Clear();
            pending.Clear();
        }

        static void Load(int index)
        {
            if (!builders.TryGetValue(index, out var build))
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (var go in GameObject.all.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad) Object.Destroy(go);
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
