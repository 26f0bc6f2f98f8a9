using System;
using System.Collections.Generic;
using Galdetec.App.DTO.Enum;

namespace Galdetec.Service.Http.Models
{
    /// <summary>
    /// The Put Mileage API model.
    /// </summary>
    public class PutMileageApiModel
    {
        /// <summary>
        /// Gets or sets the payment type id.
        /// </summary>
        public int? PaymentTypeId { get; set; }

        /// <summary>
        /// Gets or sets the category id.
        /// </summary>
        public int? CategoryId { get; set; }

        /// <summary>
        /// Gets or sets the Ammount.
        /// </summary>
        public decimal? Ammount { get; set; }

        /// <summary>
        /// Gets or sets the Provider.
        /// </summary>
        public string Provider { get; set; }

        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Gets or sets the notes.
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// Gets or sets the external id.
        /// </summary>
        public string ExternalId { get; set; }

        /// <summary>
        /// Gets or sets the id table project.
        /// </summary>
        public int? ProjectId { get; set; }

        /// <summary>
        /// Gets or sets the report id.
        /// </summary>
        public int? ReportId { get; set; }

        /// <summary>
        /// Gets or sets the mobile id route.
        /// </summary>
        public int? RouteId { get; set; }

        /// <summary>
        /// Gets or sets the mobile id mileage group.
        /// </summary>
        public int? MileageGroupId { get; set; }

        /// <summary>
        /// Gets or sets the repository id.
        /// </summary>
        public string RepositoryId { get; set; }

        /// <summary>
        /// Gets or sets the URL address of the map.
        /// </summary>
        public string MapUrl { get; set; }

        /// <summary>
        /// Gets or sets the images of the expense.
        /// </summary>
        public IEnumerable<AttachedImageApiModel> AttachedImages { get; set; }

        /// <summary>
        /// Gets or sets the DynamicFields of the expense.
        /// </summary>
        public IEnumerable<DynamicFieldValueApiModel> DynamicFieldValues { get; set; }

        /// <summary>
        /// Gets or sets the mileage expense itinerary.
        /// </summary>
        public IEnumerable<MileageItineraryApiModel> MileageItinerary { get; set; }
    }
}
