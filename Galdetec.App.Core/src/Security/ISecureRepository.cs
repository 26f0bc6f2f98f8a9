namespace Galdetec.App.Core.Security
{
    /// <summary>
    /// Raw byte storage behind SecureRepository; the platform supplies it.
    /// </summary>
    public interface ISecureStorage
    {
        void Store(string key, byte[] dataBytes);

        byte[] Retrieve(string key);

        void Delete(string key);

        bool Contains(string key);
    }

    public interface ISecureRepository
    {
        void Save<T>(string key, T value);

        T Get<T>(string key);

        void Delete(string key);

        bool Contains(string key);
    }
}
