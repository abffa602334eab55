using UnityEngine;

namespace BrabeLio
{
    /// <summary>
    /// Behaviour that exists once for the whole run: the first one becomes Instance and survives scene
    /// loads, later copies destroy themselves. Instance creates it on first use when none exists.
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
                        new GameObject(typeof(T).Name).AddComponent<T>();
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
