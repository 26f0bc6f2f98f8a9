/*
 * Wraps a secure key-value repository, returning default values for missing keys and choosing
 * between impersonation and logged-in entries. Token and user lookups check the impersonation key
 * first, then the logged-in key. If neither exists they fall back to an empty string, or to -1 for
 * the user id. Stored UTC references come back with their kind forced to UTC, or as
 * DateTime.MinValue when absent. Save and Delete lock on the repository instance so their
 * check-then-act steps do not interleave with each other.
 */
using System;
using Galdetec.App.Core.Managers;
using Galdetec.App.Core.Security;

namespace Galdetec.App.Managers
{
    public class SecureManager : ISecureManager
    {
        private readonly ISecureRepository _secureRepository;

        public SecureManager(ISecureRepository secureRepository)
        {
            _secureRepository = secureRepository;
        }

        public bool Contains(string key)
        {
            return _secureRepository.Contains(key);
        }

        public T Get<T>(string key)
        {
            // A missing key yields default(T), for example null for string, false for bool and 0
            // for int, without asking the repository for the value.
            if (!_secureRepository.Contains(key))
            {
                return default(T);
            }

            var value = _secureRepository.Get<T>(key);

            return value;
        }

        public string GetCurrentToken()
        {
            if (_secureRepository.Contains("impersonatedGaldetecToken"))
            {
                return _secureRepository.Get<string>("impersonatedGaldetecToken");
            }
            else if (_secureRepository.Contains("logedcaptiotoken"))
            {
                return _secureRepository.Get<string>("logedcaptiotoken");
            }

            return string.Empty;
        }

        public string GetActiveUser()
        {
            if (_secureRepository.Contains("impersonatedGaldetecUser"))
            {
                return _secureRepository.Get<string>("impersonatedGaldetecUser");
            }
            else if (_secureRepository.Contains("logedcaptiouser"))
            {
                return _secureRepository.Get<string>("logedcaptiouser");
            }

            return string.Empty;
        }

        public int GetActiveUserId()
        {
            if (_secureRepository.Contains("impersonatedGaldetecUser"))
            {
                // The stored user value is a string parsed as an integer. Convert.ToInt32 returns
                // 0 for null and throws FormatException on non-numeric text.
                return Convert.ToInt32(_secureRepository.Get<string>("impersonatedGaldetecUser"));
            }
            else if (_secureRepository.Contains("logedcaptiouser"))
            {
                return Convert.ToInt32(_secureRepository.Get<string>("logedcaptiouser"));
            }

            return -1;
        }

        public DateTime GetLocalUtcReference()
        {
            if (_secureRepository.Contains("localUtcReference"))
            {
                // quick trick to avoid timestamp issues.
                var localUtcReference = _secureRepository.Get<DateTime>("localUtcReference");
                // Rebuilds the value from its ticks with Kind set to Utc. A value read back as
                // Local or Unspecified is therefore not shifted by later UTC conversions.
                return new DateTime(localUtcReference.Ticks, DateTimeKind.Utc);
            }

            return DateTime.MinValue;
        }

        public DateTime GetRealUtcReference()
        {
            if (_secureRepository.Contains("realUtcReference"))
            {
                // quick trick to avoid timestamp issues.
                var realUtcReference = _secureRepository.Get<DateTime>("realUtcReference");
                return new DateTime(realUtcReference.Ticks, DateTimeKind.Utc);
            }

            return DateTime.MinValue;
        }

        public void Save<T>(string key, T value)
        {
            lock (_secureRepository)
            {
                // An existing entry is deleted before saving, so Save replaces the value instead
                // of relying on how the repository handles duplicate keys.
                if (_secureRepository.Contains(key))
                {
                    _secureRepository.Delete(key);
                }

                _secureRepository.Save(key, value);
            }
        }

        public void Delete(string key)
        {
            lock (_secureRepository)
            {
                if (_secureRepository.Contains(key))
                {
                    _secureRepository.Delete(key);
                }
            }
        }
    }
}
