/*
 * Declares generic storing and fetching of an object under a string key.
 */
namespace BranoTor.Helpers.Interfaces
{
    public interface ISharedPreferenceHelper
    {
        bool SetObj<T>(T obj, string key);

        T GetObj<T>(string key);
    }
}
