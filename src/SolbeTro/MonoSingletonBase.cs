/*
 * Lazy singleton for Unity components: Instance returns the cached component, else one found in
 * the scene, else a new GameObject holding one; each T keeps its own instance.
 */
using UnityEngine;

namespace SolbeTro
{
public abstract class MonoSingletonBase<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(T)) as T;
                if (instance == null)
                {
					instance = new GameObject("(Singleton)" + typeof(T).ToString()).AddComponent<T>();
                }
            }
            return instance;
        }
    }

    private static T instance;

    public abstract void Init();
}
}
