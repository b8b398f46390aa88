/*
 * Loads a GameObject prefab from Resources at the given path and returns a new instance of it.
 */
namespace UnityEngine
{
    public class GameObjectTool
    {
        public static GameObject ResourcesGameObject(string path)
        {
            return UnityEngine.Object.Instantiate(Resources.Load<GameObject>(path));
        }
    }
}
