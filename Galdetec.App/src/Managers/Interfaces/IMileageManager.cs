/*
 * Declares per-profile mileage storage. Mileages are read by report, review state, id or seed,
 * saved and deleted, along with their dynamic field values, attached images, itineraries and
 * favourite values. The alias makes SummarizedExpense the data entity here, so
 * LoadDynamicFieldValues takes entities while SaveDynamicFieldValues names the DTO explicitly.
 */
using System.Collections.Generic;
using Galdetec.App.DTO;
using SummarizedExpense = Galdetec.App.Data.Entities.SummarizedExpense;
namespace Galdetec.App.Managers.Interfaces
{
    public interface IMileageManager
    {
        IEnumerable<Mileage> GetSavedMileagesCurrentUser(int profileId);
        IEnumerable<Mileage> GetReportMileagesCurrentUser(int profileId, int reportId);
        IEnumerable<Mileage> GetReportToReviewMileages(int profileId, int reportId);
        Mileage GetMileage(int id);
        Mileage GetMileage(string seed);
        IEnumerable<Mileage> GetMileageReadyWithoutReport(int profileId);
        void SaveMileage(Mileage mileage);
        void DeleteMileage(Mileage mileage);
        void SaveDynamicFieldValues(DTO.SummarizedExpense mileage);
        void LoadDynamicFieldValues(IEnumerable<SummarizedExpense> mileages);
        void LoadAttachedImages(IEnumerable<Data.Entities.Mileage> mileages);
        void UploadFavouriteValues(IEnumerable<FavouriteValue> newFavouriteValues);
        void SaveMileageItineraries(Mileage mileage);
        void LoadMileageItineraries(IEnumerable<Data.Entities.Mileage> mileages);
    }
}
