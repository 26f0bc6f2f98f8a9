/*
 * Picks the image resource for an Advance from its SyncState. Either failed-upload state gives
 * advance_error, and any other state that is not Sync gives advance_cloud. Synced advances and
 * values that are not Advance get advance_item.
 */
using Galdetec.App.Core.Synchronization;
using Galdetec.App.DTO;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    class AdvanceUploadStateToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string ressourceStringName = "advance_item";
            if (value is Advance)
            {
                var model = (value as Advance);
                // The failure states are checked first, so they win over the general not-synced
                // cloud icon.
                if (model.SyncState == SynchronizationState.MarkedForUploadFailed || model.SyncState == SynchronizationState.FailedStateActions)
                {
                    ressourceStringName = "advance_error";
                }
                else
                {
                    if (model.SyncState != SynchronizationState.Sync)
                    {
                        ressourceStringName = "advance_cloud";
                    }
                    
                }
            }
            return Application.Current.Resources[ressourceStringName];
        }

        /// <summary>
        /// Returns an empty string instead of throwing, unlike the other converters here.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => "";
    }
}
