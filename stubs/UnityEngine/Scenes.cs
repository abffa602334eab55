// Stand-in for Unity's SceneManagement: scenes come from the asset manifest; a load happens at the end of the frame, then sceneLoaded.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        internal Scene(int handle) => this.handle = handle;

        public int handle { get; }
        public string name => Player.Scenes.TryGetValue(handle, out var name) ? name : null;
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene(Player.ActiveSceneHandle);
        public static void LoadScene(string sceneName) => Player.RequestSceneLoad(sceneName, -1);
        public static void LoadScene(int sceneBuildIndex) => Player.RequestSceneLoad(null, sceneBuildIndex);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Player.RequestSceneLoad(sceneName, -1);

        internal static void RaiseSceneLoaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
    }
}
