namespace GardeRen.Core.Singletons
{
    /// <summary>
    /// 单例实体：首次访问Instance时通过Entity.Create创建（执行Awake）
    /// </summary>
    public class SingletonEntity<T> : Entity where T : Entity
    {
        private static T _instance;

        protected SingletonEntity()
        {
            // Set before Awake runs, so Awake (and what it calls) sees this instance, not a second one.
            _instance = this as T;
        }

        public static T Instance
        {
            get
            {
                if (!HasInstance())
                {
                    Create<T>();
                }
                return _instance;
            }
        }

        public static bool HasInstance()
        {
            return _instance != null && !_instance.IsDisposed;
        }

        public static T CreateInstance()
        {
            return Instance;
        }

        public static void DestroyInstance()
        {
            if (_instance == null) return;
            var instance = _instance;
            _instance = null;
            Destroy(instance);
        }
    }
}
