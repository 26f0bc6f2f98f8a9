/*
 * Declares key-value secure storage (save, read, delete, existence checks) plus lookups for the
 * current token, active user, active user id and stored UTC references.
 */
using System;

namespace Galdetec.App.Core.Managers
{
    public interface ISecureManager
    {
        bool Contains(string key);

        T Get<T>(string key);

        void Save<T>(string key, T value);

        void Delete(string key);

        string GetCurrentToken();

        string GetActiveUser();

        DateTime GetLocalUtcReference();

        DateTime GetRealUtcReference();

        int GetActiveUserId();
    }
}
