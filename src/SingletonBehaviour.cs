/*
 * Base class that gives each subclass type a static Instance, set by the first object to run
 * Awake; any later object of that type destroys its whole GameObject.
 */
using UnityEngine;

public class SingletonBehaviour<T> : MonoBehaviour where T : SingletonBehaviour<T>
{
    public bool m_dontDestroyOnLoad = true;
    public static T Instance { get; private set; }

    public virtual void Awake()
    {
        if(m_dontDestroyOnLoad)
            DontDestroyOnLoad(gameObject);

        if (Instance == null)
        {
            Instance = this as T;
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
