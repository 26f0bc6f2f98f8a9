/*
 * Implements ISecureStorage on a private SharedPreferences file. Byte arrays are stored as UTF-8
 * strings under their key. Every write is committed synchronously.
 */
using System;

using Android.App;
using Android.Content;

using Galdetec.App.Core.Security;

namespace Galdetec.App.Droid.Core
{
    public class SharedPreferencesStorage : ISecureStorage
    {
        private readonly ISharedPreferences preferences;

        public SharedPreferencesStorage()
        {
            const string PrefFile = "captioapp2016XF";
            preferences = Application.Context.GetSharedPreferences(PrefFile, FileCreationMode.Private);
        }

        public void Store(string key, byte[] dataBytes)
        {
            using (var editor = preferences.Edit())
            {
                // Bytes are stored as UTF-8 text, so only byte arrays that are valid UTF-8 come
                // back unchanged from Retrieve.
                editor.PutString(key, System.Text.Encoding.UTF8.GetString(dataBytes));
                editor.Commit();
            }
        }

        public byte[] Retrieve(string key)
        {
            // A missing key yields an empty array, not null.
            return System.Text.Encoding.UTF8.GetBytes(preferences.GetString(key, string.Empty));
        }

        public void Delete(string key)
        {
            // Skips opening an editor when there is nothing to remove.
            if (!preferences.Contains(key))
                return;

            using (var editor = preferences.Edit())
            {
                editor.Remove(key);
                editor.Commit();
            }
        }

        public bool Contains(string key)
        {
            return preferences.Contains(key);
        }
    }
}
