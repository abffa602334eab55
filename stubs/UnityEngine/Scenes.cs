// Stand-in for Unity's SceneManagement: scenes come from the asset manifest; a load happens at the end of the frame, then sceneLoaded.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene : IEquatable<Scene>
    {
        public Scene(int handle) => this.handle = handle;

        public int handle { get; }
        public string name => Player.Scenes.TryGetValue(handle, out var s) ? s.name : null;
        public int buildIndex => Player.Scenes.TryGetValue(handle, out var s) ? s.buildIndex : -1;
        public bool isLoaded => Player.Scenes.ContainsKey(handle);
        public int rootCount => GetRootGameObjects().Length;
        public bool IsValid() => isLoaded;
        public string path => "Assets/Scenes/" + name + ".unity";

        public GameObject[] GetRootGameObjects()
        {
            int h = handle;
            return Player.RootObjects().Where(g => g._scene == h).ToArray();
        }

        public bool Equals(Scene other) => handle == other.handle;
        public override bool Equals(object obj) => obj is Scene s && Equals(s);
        public override int GetHashCode() => handle;
        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        public static int sceneCount => Player.Scenes.Keys.Count(k => k > 0);
        public static int sceneCountInBuildSettings => AssetManifest.SceneCount;

        public static Scene GetActiveScene() => new Scene(Player.ActiveSceneHandle);
        public static Scene GetSceneAt(int index) => new Scene(Player.Scenes.Keys.Where(k => k > 0).OrderBy(k => k).ElementAt(index));
        public static Scene GetSceneByName(string name) => new Scene(Player.Scenes.FirstOrDefault(p => p.Key > 0 && p.Value.name == name).Key);
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            Player.ActiveSceneHandle = scene.handle;
            return true;
        }

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Player.RequestSceneLoad(sceneName, -1, mode);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => Player.RequestSceneLoad(null, sceneBuildIndex, mode);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Player.RequestSceneLoad(sceneName, -1, mode);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Player.RequestSceneLoad(null, sceneBuildIndex, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => Player.RequestSceneLoad(null, sceneBuildIndex, mode);

        internal static void RaiseSceneLoaded(Scene scene, LoadSceneMode mode) => sceneLoaded?.Invoke(scene, mode);
        internal static void RaiseSceneUnloaded(Scene scene) => sceneUnloaded?.Invoke(scene);
        internal static void RaiseActiveSceneChanged(Scene from, Scene to) => activeSceneChanged?.Invoke(from, to);
    }
}
