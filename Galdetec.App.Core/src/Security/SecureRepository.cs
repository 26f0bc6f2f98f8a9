/*
 * Keeps values in a key-based secure storage as JSON encoded to UTF-8 bytes, and reads them back
 * through the reverse conversion. Every operation goes straight to the injected storage, so the
 * repository holds no state of its own.
 */
using System.Text;
using Newtonsoft.Json;

namespace Galdetec.App.Core.Security
{
    public class SecureRepository : ISecureRepository
    {
        private readonly ISecureStorage _storage;

        public SecureRepository(ISecureStorage storage)
        {
            _storage = storage;
        }

        public void Save<T>(string key, T value)
        {
            byte[] data = Serialize(value);
            _storage.Store(key, data);
        }

        public T Get<T>(string key)
        {
            byte[] data = _storage.Retrieve(key);
            return Deserialize<T>(data);
        }

        public void Delete(string key)
        {
            _storage.Delete(key);
        }

        /// <summary>
        /// An existing key is deleted before saving, so the storage gets a fresh Store for that
        /// key, while a key that is not present is simply saved.
        /// </summary>
        public void Replace<T>(string key, T value)
        {
            if (Contains(key))
                Delete(key);

            Save(key, value);
        }

        public bool Contains(string key)
        {
            return _storage.Contains(key);
        }

        private byte[] Serialize(object value)
        {
            string output = JsonConvert.SerializeObject(value);
            return Encoding.UTF8.GetBytes(output);
        }

        private T Deserialize<T>(byte[] data)
        {
            var input = Encoding.UTF8.GetString(data, 0, data.Length);
            return JsonConvert.DeserializeObject<T>(input);
        }
    }
}
