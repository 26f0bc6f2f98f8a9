/*
 * Declares a picture capture and pick service. Results arrive through the settable OnMediaCaptured
 * and OnMediaCanceled handlers, because the returned tasks carry no value.
 */
using System;
using System.Threading.Tasks;

namespace Galdetec.App.Interfaces
{
    public interface IMediaPicker
    {
        EventHandler<MediaPickerArgs> OnMediaCaptured { get; set; }

        EventHandler<object> OnMediaCanceled { get; set; }

        Task CapturePicture();
        Task PickPicture();
    }
}
