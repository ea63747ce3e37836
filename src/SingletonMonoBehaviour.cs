/*
 * Gives each MonoBehaviour subclass a static Instance. It is the latest object to run Awake, or
 * else the first one found in the scene once the cached one is gone. Destroy removes its
 * GameObject and clears the cache.
 */
using UnityEngine;
public class SingletonMonoBehaviour<T> : MonoBehaviour 
		where T : MonoBehaviour
{
	private static T m_Instance = null;
    public static T Instance
    {
        get
        {
            if(m_Instance == null)
            {
                m_Instance = FindObjectOfType<T>();
            }

            return m_Instance;
        }

    }

    protected virtual void Awake()
    {
        m_Instance = this as T;
    }

    public static T Get()
    {
        return Instance;
    }

    public static void Destroy()
    {
        if (m_Instance != null)
        {
            Destroy(m_Instance.gameObject);
            m_Instance = null;
        }
    }
}
