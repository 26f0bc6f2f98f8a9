/*
 * Holds the bindable content of one tutorial page: a header image, a title, a body, a background
 * color and another image. It derives from BaseViewModel rather than GaldetecBaseViewModel, so it
 * needs no profile manager and has a parameterless constructor. Every setter raises a change only
 * when the new value differs.
 */
using System;
using Galdetec.App.Core.ViewModels;
using Xamarin.Forms;

namespace Galdetec.App.ViewModels
{
    public class TutorialViewModel : BaseViewModel
    {
        public TutorialViewModel()
        {
            
        }


        private ImageSource _imageHeader;
        public ImageSource ImageHeader
        {
            get => _imageHeader;
            set
            {
                if (Equals(_imageHeader, value))
                    return;
                _imageHeader = value;
                OnPropertyChanged();
            }
        }

        private string _title;
        public string Title
        {
            get => _title;
            set
            {
                // Ordinal comparison is case-sensitive, so changing only letter case still
                // notifies. A null and a non-null string count as different.
                if (String.Equals(_title, value, StringComparison.Ordinal))
                    return;
                _title = value;
                OnPropertyChanged();
            }
        }

        private string _body;
        public string Body
        {
            get => _body;
            set
            {
                // Same ordinal rule as Title: any character difference, including case, raises a
                // change.
                if (String.Equals(_body, value, StringComparison.Ordinal))
                    return;
                _body = value;
                OnPropertyChanged();
            }
        }

        private Color _background;
        public Color Background
        {
            get => _background;
            set
            {
                // Color is a value type, so == compares its components rather than references.
                if (_background == value)
                    return;
                _background = value;
                OnPropertyChanged();
            }
        }

        private ImageSource _imageSource;
        public ImageSource ImageSource
        {
            get => _imageSource;
            set
            {
                // Equals on ImageSource follows that type's own equality. An equal but separate
                // instance skips the notification.
                if (Equals(_imageSource, value))
                    return;
                _imageSource = value;
                OnPropertyChanged();
            }
        }
    }
}
