/*
 * Key-based storage of boolean flags and strings, looked up per platform through the dependency
 * service.
 */
namespace ZalvaVio.DependencyInterfaces
{
    /// <summary>
    /// Interface IStorageHandler
    /// </summary>
    public interface IStorageHandler
    {
        bool GetStorage(string key);
        void SetStorage(string key, bool state);
        void SetString(string key, string state);
        string GetString(string key);
    }
}
