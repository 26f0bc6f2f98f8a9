/*
 * Wraps one SQLite transaction in a disposable session. The constructor begins the transaction
 * once the connection is free. Commit and Rollback only record the outcome, and Dispose applies
 * it, so the work is rolled back unless Commit was the last of the two called before disposal.
 */
using System;
using System.Threading.Tasks;
using SQLite;

namespace Galdetec.App.Core.Synchronization
{
    public class StoreSession : IStoreSession, IDisposable
    {
        private readonly SQLiteConnection _context;
        private bool _isCommited;
        public StoreSession(SQLiteConnection context)
        {
            _context = context;
            lock (_context)
            {
                // Another session's transaction is still open, so this one polls every 200 ms,
                // blocking the calling thread while holding the connection's lock.
                while (_context.IsInTransaction)
                    Task.Delay(200).GetAwaiter().GetResult();
                _context.BeginTransaction();
            }
        }
        public void Commit()
        {
            _isCommited = true;
        }

        public void Rollback()
        {
            _isCommited = false;
        }

        public void Dispose()
        {
            if(_isCommited)
                _context.Commit();
            else
                _context.Rollback();
        }
    }
}
