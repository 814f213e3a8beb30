/*
 * Lazy scene singleton: Instance finds the first active T in the scene, caches it, and searches
 * again once that object is destroyed.
 */
using UnityEngine;

public class MonoSingletonBase<T> : MonoBehaviour where T: MonoBehaviour
{
    private static T instance;
    public static T Instance {
        get
        { 
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }
                return instance;
        }
    }
}
