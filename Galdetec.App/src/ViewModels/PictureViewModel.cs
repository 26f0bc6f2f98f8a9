/*
 * Holds the bindable state of one picture in a list: its image source, selection flags, file
 * identifiers and a command. Each setter raises PropertyChanged only when the value really
 * changes, using Equals for references, == for values and ordinal comparison for strings. State is
 * a plain auto-property and raises no notification, so bindings to it do not refresh when it
 * changes.
 */
using System;
using System.Windows.Input;
using Galdetec.App.DTO;
using Xamarin.Forms;

namespace Galdetec.App.ViewModels
{
    public class PictureViewModel : BindableObject
    {
        private ICommand _command;
        private bool _isSelected;
        private ImageSource _source;

        public ICommand Command
        {
            get => _command;
            set
            {
                if (Equals(_command, value))
                {
                    return;
                }

                _command = value;
                OnPropertyChanged(nameof(Command));
            }
        }

        /// <summary>
        /// Nothing here ties IsSelected to IsSelectable. A picture can be flagged as selected even
        /// while IsSelectable is false.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value)
                {
                    return;
                }

                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }


        public ImageSource Source
        {
            get => _source;
            set
            {
                if (Equals(_source, value))
                {
                    return;
                }

                _source = value;
                OnPropertyChanged(nameof(Source));
            }
        }

        private bool _isSelectable;

        public bool IsSelectable
        {
            get => _isSelectable;
            set
            {
                if (_isSelectable == value)
                {
                    return;
                }

                _isSelectable = value;
                OnPropertyChanged(nameof(IsSelectable));
            }
        }

        private Guid _fileId;

        /// <summary>
        /// Defaults to Guid.Empty. Setting Guid.Empty on a new instance raises no change.
        /// </summary>
        public Guid FileId
        {
            get => _fileId;
            set
            {
                if (_fileId == value)
                {
                    return;
                }

                _fileId = value;
                OnPropertyChanged(nameof(FileId));
            }
        }

        private int _attachedImageId;

        public int AttachedImageId
        {
            get => _attachedImageId;
            set
            {
                if (_attachedImageId == value)
                {
                    return;
                }

                _attachedImageId = value;
                OnPropertyChanged(nameof(AttachedImageId));
            }
        }

        private string _filename;

        public string Filename
        {
            get => _filename;
            set
            {
                // The comparison is ordinal and case-sensitive, so "a.jpg" to "A.jpg" raises a
                // change, while null to null does not.
                if (string.Equals(_filename, value, StringComparison.Ordinal))
                {
                    return;
                }

                _filename = value;
                OnPropertyChanged(nameof(Filename));
            }
        }

        private string _reloadImageSource;

        /// <summary>
        /// Uses the same ordinal, case-sensitive comparison as Filename.
        /// </summary>
        public string ReloadImageSource
        {
            get => _reloadImageSource;
            set
            {
                if (string.Equals(_reloadImageSource, value, StringComparison.Ordinal))
                {
                    return;
                }

                _reloadImageSource = value;
                OnPropertyChanged(nameof(ReloadImageSource));
            }
        }

        /// <summary>
        /// Unlike every other property here, State does not call OnPropertyChanged, so a bound view
        /// only sees the value it had when binding was set up.
        /// </summary>
        public FileState State { get; set; }
    }
}
