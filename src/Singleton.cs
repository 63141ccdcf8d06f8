/*
 * Generic MonoBehaviour base whose static accessor finds the first scene instance on first use,
 * caches it, and returns null when none exists.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

    protected static T instance;

    public static T GetInstance
    {    get
        {    if(instance == null)
            {   instance = FindObjectOfType(typeof(T)) as T;
                if(instance == null)
                {   Debug.Log("Nothing" + typeof(T).ToString());
                    return null;
                }
            }
            return instance;
        }
    }
}
