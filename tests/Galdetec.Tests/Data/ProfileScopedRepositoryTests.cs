/*
 * Checks that repositories keep the rows of different profiles apart. Each test writes rows while
 * TestSecureManager reports profile 7 and switches to 8 for some writes. It then checks which rows
 * a profile-scoped delete, the change query or the hit counter touches. The constructor empties
 * the tables it uses because all tests in the class share the DataStore database; each test gets a
 * fresh secure manager, clock and synchronizer.
 */
using System.Linq;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Data.Repositories;
using Galdetec.App.Data.Repositories.Masters;
using Xunit;
using DTO = Galdetec.App.DTO;
using Entities = Galdetec.App.Data.Entities;

namespace Galdetec.Tests.Data
{
    /// <summary>
    /// Rows belong to a profile: the repositories and the synchronization store only touch the
    /// profile they are told about, or the active one.
    /// </summary>
    public class ProfileScopedRepositoryTests : IClassFixture<DataStore>
    {
        private readonly DataStore _store;
        private readonly TestSecureManager _secureManager = new TestSecureManager { ActiveUserId = 7 };
        private readonly TestTimeHandler _time = new TestTimeHandler();
        /// <summary>
        /// With synchronization disabled the repositories record no upload requests; one test turns
        /// it back on.
        /// </summary>
        private readonly TestSynchronizer _synchronizer = new TestSynchronizer { IsSynchronizationDisabled = true };

        public ProfileScopedRepositoryTests(DataStore store)
        {
            _store = store;
            _store.Connection.DeleteAll<Entities.Expense>();
            _store.Connection.DeleteAll<Entities.Category>();
            _store.Connection.DeleteAll<Entities.PaymentType>();
        }

        [Fact]
        public void ExpensesOfAReportAreDeletedForOneProfileOnly()
        {
            var expenses = new ExpenseRepository(_store.Database, _synchronizer, _secureManager, _time);
            expenses.Add(new DTO.Expense { ExternalId = "own", ReportId = 3 });
            expenses.Add(new DTO.Expense { ExternalId = "review", ReportId = 3, IsToReview = true });
            // Rows added from here on are stamped with profile 8, so ReportId 3 now exists under
            // two profiles.
            _secureManager.ActiveUserId = 8;
            expenses.Add(new DTO.Expense { ExternalId = "other profile", ReportId = 3 });

            // Removes only profile 7's to-review expense of report 3.
            expenses.DeleteToReviewByReportId(3, 7);
            // expenses.Select takes a filter; e => true returns every row.
            Assert.Equal(new[] { "other profile", "own" }, expenses.Select(e => true).Select(e => e.ExternalId).OrderBy(e => e));

            // Deleting report 3 for profile 7 removes own and leaves profile 8's row.
            expenses.DeleteByReportId(3, 7);
            Assert.Equal("other profile", Assert.Single(expenses.Select(e => true)).ExternalId);
        }

        [Fact]
        public void TheSynchronizationStoreSeesOnlyTheActiveProfilesChanges()
        {
            // Enabled so the rows get a pending state rather than Synchronized, which the change
            // query can find.
            _synchronizer.IsSynchronizationDisabled = false;
            var expenses = new ExpenseRepository(_store.Database, _synchronizer, _secureManager, _time);
            expenses.Add(new DTO.Expense { ExternalId = "mine" });
            _secureManager.ActiveUserId = 8;
            expenses.Add(new DTO.Expense { ExternalId = "theirs" });
            // Switched back to 7 because the change query is expected to read the active profile.
            _secureManager.ActiveUserId = 7;

            var changed = new SynchronizationEntityStore(_store.Database, _secureManager, _synchronizer).GetChangedEntitiesFromDatabase<Entities.Expense>(_time.Now);

            Assert.Equal("mine", Assert.Single(changed).ExternalId);
        }

        [Fact]
        public void HitsCountOnlyForTheActiveProfileAndSkipRemovedPaymentTypes()
        {
            var categories = new CategoryRepository(_store.Database, _secureManager, _time);
            var paymentTypes = new PaymentTypeRepository(_store.Database, _secureManager, _time);
            categories.Add(new DTO.Category { Id = 1, Name = "Taxi" });
            paymentTypes.Add(new DTO.PaymentType { Id = 1, Name = "Card", IsRemoved = true });
            paymentTypes.Add(new DTO.PaymentType { Id = 2, Name = "Card" });
            _secureManager.ActiveUserId = 8;
            // A category with the same Id 1 and name under profile 8 shows that the hit goes to
            // profile 7 only.
            categories.Add(new DTO.Category { Id = 1, Name = "Taxi" });
            _secureManager.ActiveUserId = 7;

            // Hits are found by name, not by Id.
            categories.IncreaseHit("Taxi");
            paymentTypes.IncreaseHit("Card");

            Assert.Equal(new[] { (7, 1), (8, 0) }, _store.Connection.Table<Entities.Category>().ToList().Select(c => (c.IdProfile, c.Hits)).OrderBy(c => c));
            // Two payment types share the name Card; the removed one, Id 1, keeps 0 hits and Id 2
            // gets the hit.
            Assert.Equal(new[] { (1, 0), (2, 1) }, _store.Connection.Table<Entities.PaymentType>().ToList().Select(p => (p.Id, p.Hits)).OrderBy(p => p));
        }

        [Fact]
        public void OneWayRowsAreStoredSynchronizedAndAProfileBelongsToItself()
        {
            var currencies = new CurrencyRepository(_store.Database, _secureManager, _time);
            var profiles = new ProfileRepository(_store.Database, _secureManager, new UsersToDelegateRepository(_store.Database), _time);

            // The currency and profile repositories take no synchronizer, and the row is stored as
            // Synchronized at once.
            var euro = currencies.Add(new DTO.Currency { Id = 978, Code = "EUR" });
            profiles.Add(new DTO.Profile { IdMaster = 31, UserName = "ana" });

            var currencyRow = _store.Connection.Table<Entities.Currency>().Single(c => c.Id == 978);
            Assert.Equal((7, SynchronizationState.Synchronized), (currencyRow.IdProfile, currencyRow.SyncState));
            // The profile row's IdProfile is its own IdMaster, 31, not the active user 7.
            Assert.Equal(31, _store.Connection.Get<Entities.Profile>(31).IdProfile);
            Assert.Equal("ana", profiles.FirstOrDefault(p => p.IdMaster == 31).UserName);
        }
    }
}
