/*
 * Fetches the language list from the masters service, stamps every entry's UpdatedAt with the sync
 * timestamp, and writes the adds and updates through the base class's repository helper under the
 * one-way read-only master strategy.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.Synchronization.Strategies;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.Service.Http.Interfaces;
using DTO = Galdetec.App.DTO;

namespace Galdetec.App.Synchronizers.Masters
{
    [SynchronizatonStrategyAttribute("OneWayReadOnlySyncStrategy", Group = "master")]
    public class LanguageSynchronizer : BaseEntitySynchronizer<Language>
    {
        private readonly IMastersService _service;
        private readonly ILanguageRepository _repository;
        
        public LanguageSynchronizer(IMastersService service, ILanguageRepository repository)
        {
            _service = service;
            _repository = repository;
        }

        public override void UpdateDatabaseEntities(List<Language> adds, List<Language> updates)
        {
            UpdateDatabaseEntitiesUsingRepository<DTO.Language>(_repository, ref adds, ref updates);
        }

        public override async Task<IEnumerable<Language>> GetChangedEntitiesFromServer(System.DateTime timestamp, bool isFirstSync)
        {
            // The request carries no timestamp or culture code; the timestamp is used only for the
            // local UpdatedAt stamp below.
            var languages = await _service.GetLanguages<IEnumerable<Language>>();

            // This is a deferred projection, so the stamp is applied only when the result is
            // enumerated.
            var entities = languages.Select(c =>
            {
                c.UpdatedAt = timestamp; 
                return c;
            });

            return entities;
        }
    }
}
