using System.Collections.Concurrent;
using BranoTor.Helpers.Interfaces;

namespace BranoTor.Helpers.Implementations
{
    /// <summary>
    /// Keeps objects by key for the life of the app; a key read as another type than stored gives
    /// that type's default.
    /// </summary>
    public class SharedPreferenceHelper : ISharedPreferenceHelper
    {
        private readonly ConcurrentDictionary<string, object> _store = new ConcurrentDictionary<string, object>();

        public bool SetObj<T>(T obj, string key)
        {
            _store[key] = obj;
            return true;
        }

        public T GetObj<T>(string key)
        {
            return _store.TryGetValue(key, out var value) && value is T stored ? stored : default;
        }
    }
}
