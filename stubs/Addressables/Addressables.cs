// Stand-in for Unity Addressables: LoadAssetAsync reads the same assets as Resources.Load (the asset manifest and JSON files) and completes at once.
namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public struct AsyncOperationHandle<TObject>
    {
        public TObject Result { get; internal set; }
    }
}

namespace UnityEngine.AddressableAssets
{
    using UnityEngine.ResourceManagement.AsyncOperations;

    public static class Addressables
    {
        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key) => new AsyncOperationHandle<TObject>
        {
            Result = (TObject)(object)Resources.Load(key?.ToString(), typeof(TObject)),
        };
    }
}
