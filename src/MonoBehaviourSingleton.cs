using UnityEngine;

/// <summary>
/// A component of which the scene holds one: instance finds it, or makes it on a new object.
/// </summary>
public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T s_instance;

    public static T instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return s_instance;
        }
    }

    protected virtual void Awake()
    {
        if (s_instance == null)
        {
            s_instance = this as T;
        }
    }
}
