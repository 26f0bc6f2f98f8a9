/*
 * Checks what the two-way repositories write on Add and Update and when they ask TestSynchronizer
 * for an upload, using notifications and expenses on the shared DataStore database. Each test gets
 * a fresh synchronizer, clock and profile 7, and the constructor clears both tables. That lets
 * each test set one synchronizer mode of its own: normal, inside a transaction, or disabled. The
 * last tests follow an expense through a lookup by seed and through removal, where the row is only
 * deleted after the synchronization store has marked it unchanged.
 */
using System;
using System.Linq;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Data.Repositories;
using Xunit;
using DTO = Galdetec.App.DTO;
using Entities = Galdetec.App.Data.Entities;

namespace Galdetec.Tests.Data
{
    /// <summary>
    /// What the two-way repositories stamp on a save and when they ask for an upload.
    /// </summary>
    public class SynchronizableRepositoryTests : IClassFixture<DataStore>
    {
        private readonly DataStore _store;
        private readonly TestSecureManager _secureManager = new TestSecureManager { ActiveUserId = 7 };
        private readonly TestTimeHandler _time = new TestTimeHandler();
        private readonly TestSynchronizer _synchronizer = new TestSynchronizer();
        private readonly NotificationRepository _notifications;
        private readonly ExpenseRepository _expenses;

        public SynchronizableRepositoryTests(DataStore store)
        {
            _store = store;
            _store.Connection.DeleteAll<Entities.Notification>();
            _store.Connection.DeleteAll<Entities.Expense>();
            _notifications = new NotificationRepository(store.Database, _synchronizer, _secureManager, _time);
            _expenses = new ExpenseRepository(store.Database, _synchronizer, _secureManager, _time);
        }

        [Fact]
        public void AddStampsTheActiveProfileTheTimeAndANewGuidThenAsksForAnUpload()
        {
            // The row is read back by the RepositoryId that Add returns, its primary key, not by
            // the DTO's Id 41.
            var added = _notifications.Add(new DTO.Notification { Id = 41, Title = "Report approved" });

            var row = _store.Connection.Get<Entities.Notification>(added.RepositoryId);
            Assert.Equal(7, row.IdProfile);
            Assert.Equal(_time.Now, row.UpdatedAt);
            Assert.Equal(SynchronizationState.InsertPending, row.SyncState);
            // A new non-empty Guid is stamped on the add; the disabled case below leaves it empty.
            Assert.NotEqual(Guid.Empty, row.Guid);
            // Exactly one upload request per Add, for the row type rather than the DTO type.
            Assert.Equal((typeof(Entities.Notification), SynchronizationDirection.Upload), Assert.Single(_synchronizer.Requests));
        }

        [Fact]
        public void InsideATransactionTheRowWaitsForTheCommitToBeUploaded()
        {
            // Only the request is held back; the row still gets InsertPending.
            _synchronizer.IsTransaction = true;

            var added = _notifications.Add(new DTO.Notification { Id = 42 });

            Assert.Equal(SynchronizationState.InsertPending, _store.Connection.Get<Entities.Notification>(added.RepositoryId).SyncState);
            Assert.Empty(_synchronizer.Requests);
        }

        [Fact]
        public void WithSynchronizationDisabledTheRowIsStoredAsSynchronized()
        {
            // When disabled, the row is stored as already Synchronized, with no Guid and no
            // request.
            _synchronizer.IsSynchronizationDisabled = true;

            var added = _notifications.Add(new DTO.Notification { Id = 43 });

            var row = _store.Connection.Get<Entities.Notification>(added.RepositoryId);
            Assert.Equal(SynchronizationState.Synchronized, row.SyncState);
            Assert.Equal(Guid.Empty, row.Guid);
            Assert.Empty(_synchronizer.Requests);
        }

        [Fact]
        public void UpdateKeepsTheOwnerOfAnExpenseAndPostsANeverUploadedOneAsNew()
        {
            var other = _expenses.Add(new DTO.Expense { ExternalId = "E-5" });
            var local = _expenses.Add(new DTO.Expense { ExternalId = "E-7" });
            // The DTO is given profile 5 and marked Synchronized before Update.
            other.IdProfile = 5;
            other.SyncState = SynchronizationState.Synchronized;

            _expenses.Update(other);
            _expenses.Update(local);

            var otherRow = _store.Connection.Get<Entities.Expense>(other.Id);
            // The stored owner follows the DTO's 5, not the active profile 7.
            Assert.Equal(5, otherRow.IdProfile);
            // A row already marked Synchronized becomes UpdatePending, while one still
            // InsertPending stays InsertPending.
            Assert.Equal(SynchronizationState.UpdatePending, otherRow.SyncState);
            Assert.Equal(SynchronizationState.InsertPending, _store.Connection.Get<Entities.Expense>(local.Id).SyncState);
        }

        [Fact]
        public void AnExpenseIsFoundAgainByTheSeedItWasUploadedWith()
        {
            var expense = _expenses.Add(new DTO.Expense { ExternalId = "E-9", Ammount = 12.5m });
            var entity = _store.Connection.Get<Entities.Expense>(expense.Id);
            // The seed is the stored entity's GetUniqueHash, written back with Update so it can be
            // searched on.
            expense.Seed = entity.GetUniqueHash();
            _expenses.Update(expense);

            var found = _expenses.FirstOrDefault(e => e.Seed == expense.Seed);

            Assert.Equal(expense.Id, found.Id);
            Assert.Equal(12.5m, found.Ammount);
        }

        [Fact]
        public void ARemovedExpenseStaysUntilTheServerHasTheRemoval()
        {
            var entityStore = new SynchronizationEntityStore(_store.Database, _secureManager, _synchronizer);
            var expense = _expenses.Add(new DTO.Expense { ExternalId = "E-10" });
            expense.IsRemoved = true;
            _expenses.Update(expense);

            // First pass: the removed row is still pending, so it is not deleted.
            entityStore.DeleteRemovedEntitiesFromDatabase<Entities.Expense>();
            Assert.Single(_expenses.Select(e => e.IsRemoved));

            // Once every row is marked unchanged, the second pass deletes the removed one.
            entityStore.MarkAllEntitiesAsUnchanged<Entities.Expense>();
            entityStore.DeleteRemovedEntitiesFromDatabase<Entities.Expense>();
            Assert.Empty(_expenses.Select(e => e.IsRemoved));
        }

        [Fact]
        public void DeleteAllIsRefused()
        {
            // Bulk delete on a two-way repository throws InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => _notifications.DeleteAll());
        }
    }
}
