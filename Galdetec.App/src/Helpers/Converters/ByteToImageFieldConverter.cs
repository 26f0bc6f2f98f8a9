/*
 * Wraps a bound byte array in an ImageSource. Null gives a null source, so nothing is displayed.
 */
using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    public class ByteToImageFieldConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ImageSource attachmentSource = null;

            if (value != null)
            {
                // A non-null value that is not a byte array throws InvalidCastException here.
                var imageAsBytes = (byte[])value;
                // Each time the factory is invoked it creates a fresh MemoryStream over the same
                // array, so no stream is shared between loads.
                attachmentSource = ImageSource.FromStream(() => new MemoryStream(imageAsBytes));
            }

            return attachmentSource;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
