// Stand-in for the Unity engine's scene management (plain, for running the scripts without Unity).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        readonly string m_Name;

        internal Scene(string name) { m_Name = name; }

        public string name { get { return m_Name ?? string.Empty; } }

        // The active scene's root objects (not those kept by DontDestroyOnLoad).
        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            if (name != SceneManager.activeSceneName) return roots.ToArray();
            foreach (GameObject go in EngineLoop.objects)
            {
                if (!go.m_Destroyed && !go.m_Constructing && go.m_Transform.m_Parent == null && !go.m_DontDestroyOnLoad) roots.Add(go);
            }
            return roots.ToArray();
        }
    }

    // A load is done at the end of the frame it is asked in: every root object not kept by
    // DontDestroyOnLoad is destroyed, the scene becomes active, then sceneLoaded is raised (its
    // handlers build the scene).
    public static class SceneManager
    {
        internal static string activeSceneName = string.Empty;
        static string pendingScene;
        static readonly List<AsyncOperation> pendingOperations = new List<AsyncOperation>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return new Scene(activeSceneName);
        }

        public static void LoadScene(string sceneName)
        {
            pendingScene = sceneName;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            pendingScene = sceneName;
            AsyncOperation op = new AsyncOperation();
            pendingOperations.Add(op);
            return op;
        }

        internal static void ProcessPendingLoad()
        {
            if (pendingScene == null) return;
            string sceneName = pendingScene;
            pendingScene = null;
            AsyncOperation[] ops = pendingOperations.ToArray();
            pendingOperations.Clear();

            foreach (GameObject go in EngineLoop.objects.ToArray())
            {
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroyOnLoad) EngineLoop.DestroyNow(go);
            }
            activeSceneName = sceneName;
            foreach (AsyncOperation op in ops) op._isDone = true;

            Action<Scene, LoadSceneMode> handlers = sceneLoaded;
            if (handlers == null) return;
            foreach (Action<Scene, LoadSceneMode> handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(new Scene(sceneName), LoadSceneMode.Single);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static void Reset()
        {
            activeSceneName = string.Empty;
            pendingScene = null;
            pendingOperations.Clear();
            sceneLoaded = null;
        }
    }
}
