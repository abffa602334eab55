// Stand-in for Unity Addressables: LoadAssetAsync reads the same assets as Resources.Load (the asset manifest and JSON files) and completes at once.
using System;
using UnityEngine;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus { None, Succeeded, Failed }

    public struct AsyncOperationHandle<TObject>
    {
        internal TObject _result;
        internal bool _valid;
        public TObject Result => _result;
        public bool IsDone => true;
        public bool IsValid() => _valid;
        public AsyncOperationStatus Status => _result != null ? AsyncOperationStatus.Succeeded : AsyncOperationStatus.Failed;
        public float PercentComplete => 1f;
        public TObject WaitForCompletion() => _result;
        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add => value(this);
            remove { }
        }
    }
}

namespace UnityEngine.AddressableAssets
{
    using UnityEngine.ResourceManagement.AsyncOperations;

    public static class Addressables
    {
        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key) => new AsyncOperationHandle<TObject>
        {
            _result = (TObject)(object)Resources.Load(key?.ToString(), typeof(TObject)),
            _valid = true,
        };

        public static void Release<TObject>(AsyncOperationHandle<TObject> handle) { }
        public static void Release<TObject>(TObject obj) { }
    }
}
