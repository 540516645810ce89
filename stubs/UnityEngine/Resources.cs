// Stand-in for Unity's Resources and ScriptableObject (UnityEngine): Load returns what the Player registered under a path.
namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string _path) where T : Object
        {
            Object asset = Engine.LoadResource(_path);
            if (asset is GameObject go && !typeof(GameObject).IsAssignableFrom(typeof(T)))
                return go.GetComponent<T>();
            return asset as T;
        }

        public static void UnloadAsset(Object _assetToUnload)
        {
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }
}
