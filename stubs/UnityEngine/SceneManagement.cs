// Stands in for UnityEngine.SceneManagement: scenes are built by the builders the Player registered;
// a load happens at the end of the frame it is asked in.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene : IEquatable<Scene>
    {
        internal readonly SceneData data;
        internal Scene(SceneData d) { data = d; }
        public string name => data?.name;
        public int buildIndex => data?.buildIndex ?? -1;
        public string path => data == null ? "" : "Assets/Scenes/" + data.name + ".unity";
        public bool isLoaded => data != null && data.loaded;
        public int handle => data?.handle ?? 0;
        public bool IsValid() => data != null;
        public int rootCount => GetRootGameObjects().Length;
        public GameObject[] GetRootGameObjects()
        {
            var l = new List<GameObject>();
            foreach (var g in Engine.LiveObjects()) if (g.tr.parentT == null && g.sceneData == data) l.Add(g);
            return l.ToArray();
        }
        public static bool operator ==(Scene a, Scene b) => a.data == b.data;
        public static bool operator !=(Scene a, Scene b) => a.data != b.data;
        public bool Equals(Scene o) => data == o.data;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        public static UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static UnityAction<Scene> sceneUnloaded;
        public static UnityAction<Scene, Scene> activeSceneChanged;

        public static int sceneCount => Engine.loadedScenes.Count;
        public static int sceneCountInBuildSettings => Engine.buildOrder.Count;
        public static Scene GetActiveScene() => new Scene(Engine.activeScene);
        public static bool SetActiveScene(Scene s) { if (s.data == null || !s.data.loaded) return false; Engine.activeScene = s.data; return true; }
        public static Scene GetSceneAt(int index) => new Scene(Engine.loadedScenes[index]);
        public static Scene GetSceneByName(string name) => new Scene(Engine.loadedScenes.Find(s => s.name == name));
        public static Scene GetSceneByBuildIndex(int i) => new Scene(Engine.loadedScenes.Find(s => s.buildIndex == i));

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.RequestScene(sceneName, mode, false);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => LoadScene(Engine.SceneName(sceneBuildIndex), mode);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Engine.RequestScene(sceneName, mode, true);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(Engine.SceneName(sceneBuildIndex), mode);
        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var op = new AsyncOperation();
            if (scene.data != null)
            {
                foreach (var g in scene.GetRootGameObjects()) Object.Destroy(g);
                scene.data.loaded = false;
                Engine.loadedScenes.Remove(scene.data);
                sceneUnloaded?.Invoke(scene);
            }
            op.Complete();
            return op;
        }
        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            if (go.transform.parent == null && scene.data != null) go.sceneData = scene.data;
        }
        public static Scene CreateScene(string sceneName)
        {
            var d = new SceneData(sceneName, -1);
            Engine.loadedScenes.Add(d);
            return new Scene(d);
        }
    }
}
