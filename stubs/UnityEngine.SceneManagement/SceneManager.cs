// Stand-in for Unity's SceneManager (UnityEngine.SceneManagement): loads the scenes the Player registered, by name or build index.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive,
    }

    public static class SceneManager
    {
        public static void LoadScene(int _sceneBuildIndex)
        {
            Engine.RequestLoad(Engine.FindScene(_sceneBuildIndex), false);
        }

        public static void LoadScene(string _sceneName, LoadSceneMode _mode = LoadSceneMode.Single)
        {
            Engine.RequestLoad(Engine.FindScene(_sceneName), _mode == LoadSceneMode.Additive);
        }

        public static AsyncOperation LoadSceneAsync(string _sceneName)
        {
            return Engine.RequestLoad(Engine.FindScene(_sceneName), false);
        }

        public static AsyncOperation LoadSceneAsync(int _sceneBuildIndex)
        {
            return Engine.RequestLoad(Engine.FindScene(_sceneBuildIndex), false);
        }

        public static bool UnloadScene(string _sceneName)
        {
            return Engine.Unload(_sceneName);
        }
    }
}
