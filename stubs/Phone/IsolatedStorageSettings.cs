// Stand-in for the Windows Phone 8 runtime's IsolatedStorageSettings: the app's settings, kept by
// Save in the app's isolated store (.NET's IsolatedStorageFile) and read back at the next launch.
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings
    {
        private const string FileName = "__ApplicationSettings";
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly DataContractSerializer serializer = new DataContractSerializer(typeof(Dictionary<string, object>));

        private IsolatedStorageSettings()
        {
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            if (store.FileExists(FileName))
                using (IsolatedStorageFileStream stream = store.OpenFile(FileName, FileMode.Open))
                    values = (Dictionary<string, object>)serializer.ReadObject(stream);
        }

        public static IsolatedStorageSettings ApplicationSettings { get; } = new IsolatedStorageSettings();

        public object this[string key]
        {
            get { return values[key]; }
            set { values[key] = value; }
        }

        public bool Contains(string key)
        {
            return values.ContainsKey(key);
        }

        public void Add(string key, object value)
        {
            values.Add(key, value);
        }

        public void Clear()
        {
            values.Clear();
        }

        /// <summary>
        /// Values reach the store only through this call here, whereas on the phone the settings
        /// are also written when the app closes.
        /// </summary>
        public void Save()
        {
            using (IsolatedStorageFileStream stream = IsolatedStorageFile.GetUserStoreForApplication().OpenFile(FileName, FileMode.Create))
                serializer.WriteObject(stream, values);
        }
    }
}
