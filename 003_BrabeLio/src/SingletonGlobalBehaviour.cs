using UnityEngine;

namespace BrabeLio
{
    /// <summary>
    /// Behaviour that exists once for the whole run: the first one becomes Instance and survives scene
    /// loads, later copies destroy themselves. Instance creates it on first use when none exists, from the
    /// Resources prefab named after the type when there is one.
    /// </summary>
    public class SingletonGlobalBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (!_instance)
                {
                    _instance = FindObjectOfType<T>();
                    if (!_instance)
                    {
                        // A prefab named after the type (its sources and settings) is used when there is one.
                        var prefab = Resources.Load<T>(typeof(T).Name);
                        if (prefab) Instantiate(prefab).name = typeof(T).Name;
                        else new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return _instance;
            }
        }

        public static bool HasInstance()
        {
            return _instance;
        }

        protected virtual void Awake()
        {
            if (_instance && _instance != this)
            {
                Destroy(gameObject);
                return;
            }
            _instance = this as T;
            DontDestroyOnLoad(gameObject);
            DoAwake();
        }

        protected virtual void DoAwake()
        {
        }

        protected virtual void OnDestroy()
        {
            if (_instance == this) _instance = null;
        }
    }
}
