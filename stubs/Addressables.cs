// Stand-in for Unity's Addressables: a catalogue of assets under keys and labels, which the host
// fills as the editor's build would. A load finishes on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceLocations;

namespace UnityEngine.AddressableAssets
{
    public class AssetReference
    {
        public AssetReference(string guid) { RuntimeKey = guid; }

        public object RuntimeKey { get; }
    }

    public static class Addressables
    {
        private record Entry(string key, object asset, string[] labels) : IResourceLocation
        {
            public string PrimaryKey => key;
        }

        private static readonly List<Entry> _catalogue = new();
        private static readonly List<Action> _pendingLoads = new();

        /// <summary>The host's part: the editor's build puts an asset in the catalogue.</summary>
        public static void AddToCatalogue(string key, object asset, params string[] labels) => _catalogue.Add(new Entry(key, asset, labels));

        public static AsyncOperationHandle<T> LoadAssetAsync<T>(object key) =>
            Load((T)_catalogue.FirstOrDefault(entry => Equals(entry.key, key))?.asset);

        public static AsyncOperationHandle<T> LoadAssetAsync<T>(IResourceLocation location) => LoadAssetAsync<T>(location.PrimaryKey);

        public static AsyncOperationHandle<IList<IResourceLocation>> LoadResourceLocationsAsync(object label) =>
            Load<IList<IResourceLocation>>(_catalogue.Where(entry => entry.labels.Contains(label)).ToList<IResourceLocation>());

        /// <summary>The catalogue keeps every asset in memory, so there is nothing to unload.</summary>
        public static void Release<T>(AsyncOperationHandle<T> handle) { }

        private static AsyncOperationHandle<T> Load<T>(T result)
        {
            AsyncOperationHandle<T> handle = new();
            _pendingLoads.Add(() => handle.Complete(result));
            return handle;
        }

        internal static void CompleteLoads()
        {
            Action[] loads = _pendingLoads.ToArray();
            _pendingLoads.Clear();
            foreach (Action load in loads) { load(); }
        }

        internal static void Clear()
        {
            _catalogue.Clear();
            _pendingLoads.Clear();
        }
    }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public class AsyncOperationHandle<T>
    {
        private Action<AsyncOperationHandle<T>> _completed;

        public bool IsDone { get; private set; }
        public T Result { get; private set; }

        /// <summary>Runs when the load is done, or at once when added to a finished handle.</summary>
        public event Action<AsyncOperationHandle<T>> Completed
        {
            add
            {
                if (IsDone) { value(this); }
                else { _completed += value; }
            }
            remove => _completed -= value;
        }

        internal void Complete(T result)
        {
            Result = result;
            IsDone = true;
            _completed?.Invoke(this);
        }
    }
}

namespace UnityEngine.ResourceManagement.ResourceLocations
{
    public interface IResourceLocation
    {
        string PrimaryKey { get; }
    }
}
