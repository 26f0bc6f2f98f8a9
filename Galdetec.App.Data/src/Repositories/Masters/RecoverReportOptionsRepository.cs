/*
 * Repository for recover report options that builds on the inherited one-way synchronizable
 * storage. It can clear every row of a profile in one call. It also overrides both Map directions
 * so that conversion between entity and DTO goes through ProfileMapper.
 */
using AutoMapper;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Managers;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Mapper;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using System.Linq.Expressions;

// ReSharper disable once CheckNamespace
namespace Galdetec.App.Data.Repositories.Masters
{
    public class RecoverReportOptionsRepository : BaseOneWaySynchronizableRepository<DTO.RecoverReportOptions, Entities.RecoverReportOptions>, IRecoverReportOptionsRepository
    {
        public RecoverReportOptionsRepository(IDatabase context, ISecureManager secureManager, ITimeHandler timeHandler)
            : base(context, secureManager, timeHandler)
        {
        }

        public void DeleteByProfileId(int profileId)
        {
            lock (Locker.Object)
            {
                // Deletes all rows of the profile, whatever their other fields hold. A profile
                // with no rows leaves the table unchanged.
                _table.Delete(i => i.IdProfile == profileId);
            }
        }

        /// <summary>
        /// Replaces the base class's entity-to-DTO conversion for this type.
        /// </summary>
        protected override DTO.RecoverReportOptions Map(Entities.RecoverReportOptions entity)
        {
            return ProfileMapper.RecoverReportOptionsEntityToDTO(entity);
        }

        /// <summary>
        /// The reverse direction, also delegated to ProfileMapper. A field added to either type
        /// needs handling in both mapper methods to survive a round trip.
        /// </summary>
        protected override Entities.RecoverReportOptions Map(DTO.RecoverReportOptions dto)
        {
            return ProfileMapper.RecoverReportOptions_DTO_To_Entity(dto);
        }
    }
}
