/*
 * Supplies the local SQLite database location and opens sqlite-net connections to it.
 */
using System;
using System.IO;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Droid.Data;
using SQLite;

namespace Galdetec.App.Droid.Data
{
    public class SqliteDroid : ISqlite
    {
        /// <summary>
        /// Resolves to GaldetecMobileApp.db3 inside the app's Personal folder.
        /// </summary>
        public string DatabasePath
        {
            get
            {
                string fileName = "GaldetecMobileApp.db3";

                // The Environment.SpecialFolder.Personal refers to the app’s own area: https://developer.android.com/guide/topics/data/data-storage.html#filesInternal
                string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                string fullPath = Path.Combine(folderPath, fileName);

                return fullPath;
            }
        }

        public SQLiteConnection GetConnection()
        {
            // Opens a new connection on every call, creating the file if absent; FullMutex
            // serializes use of one connection across threads, and the final false stores DateTime
            // values as text rather than ticks. The caller owns and must dispose the returned
            // connection.
            return new SQLiteConnection(DatabasePath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex, false);
        }
    }
}
