// Stands in for the phone's preference store: one JSON file, so that what is stored outlives a
// restart. Like the phone's store it gives "" for a string and false for a flag never set.
using System.IO;
using Newtonsoft.Json.Linq;
using ZalvaVio.DependencyInterfaces;

namespace PhoneHost
{
    public class StorageHandler : IStorageHandler
    {
        readonly string path;

        readonly JObject preferences;

        public StorageHandler(string path)
        {
            this.path = path;
            preferences = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
        }

        public bool GetStorage(string key)
        {
            return (bool?)preferences[key] ?? false;
        }

        public void SetStorage(string key, bool state)
        {
            Save(key, state);
        }

        public string GetString(string key)
        {
            return (string)preferences[key] ?? "";
        }

        public void SetString(string key, string state)
        {
            Save(key, state);
        }

        void Save(string key, JToken value)
        {
            lock (preferences)
            {
                preferences[key] = value;
                File.WriteAllText(path, preferences.ToString());
            }
        }
    }
}
