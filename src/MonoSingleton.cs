using UnityEngine;

/// <summary>
/// Instance is the scene's T, or a new one added on its own GameObject when the scene has none.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // One left behind by a scene that was replaced is looked up again.
            if (instance == null || !instance.gameObject.activeInHierarchy)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance;
        }
    }
}
