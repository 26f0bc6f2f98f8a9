/*
 * Wraps the Xamarin.Essentials photo capture and gallery pick and reports the outcome through two
 * callbacks, one with a captured result and one with a cancel. A successful result delivers the
 * file path and an opened read stream, and camera captures are marked for deletion of the source
 * file. Both callbacks have to be assigned for a success or a null result to be reported.
 */
using Android.Content;
using Android.Provider;
using Xamarin.Essentials;
using Galdetec.App.Interfaces;
using Debug = System.Diagnostics.Debug;
using System;
using System.Threading.Tasks;
using Galdetec.App.Helpers;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System.Collections.Generic;

namespace Galdetec.App.Droid.Components
{
    public class MediaPicker : IMediaPicker
    {
        public EventHandler<MediaPickerArgs> OnMediaCaptured { get; set; }
        public EventHandler<object> OnMediaCanceled { get; set; }

        public async Task CapturePicture()
        {
            // Without camera support an analytics event records the device manufacturer, model and
            // Android version, then cancel is raised without a null check.
            if (!Xamarin.Essentials.MediaPicker.IsCaptureSupported)
            {
                Analytics.TrackEvent("Camera_Not_Available", new Dictionary<string, string>() { { "DeviceInfo:", DeviceInfo.Manufacturer + " " + DeviceInfo.Model + " Android " + DeviceInfo.VersionString } });
                OnMediaCanceled(this, EventArgs.Empty);
                return;
            }
            try
            {
                FileResult fileResult = null;

                // If permission is not granted, fileResult stays null and the call is reported as
                // a cancel.
                PermissionStatus currentPermission = await PermissionsExtension.CheckAndRequestAsync<Permissions.Camera>();
                if (currentPermission == PermissionStatus.Granted)
                {
                    fileResult = await Xamarin.Essentials.MediaPicker.CapturePhotoAsync();
                }
              
                if (fileResult != null)
                {
                    // Results are delivered only when both handlers are set; with either missing,
                    // the outcome is dropped.
                    if (OnMediaCanceled != null && OnMediaCaptured != null)
                    {
                        OnMediaCaptured(this, new MediaPickerArgs { FileResultPath = fileResult.FullPath, FileResultStream = await fileResult.OpenReadAsync(), DeleteSource = true });
                    }
                }
                else
                {
                    if (OnMediaCanceled != null && OnMediaCaptured != null)
                    {
                        OnMediaCanceled(this, EventArgs.Empty);
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                // A concurrent-operation error with this exact message is swallowed without
                // raising cancel; any other InvalidOperationException is rethrown to the caller
                // and not caught by the general catch below.
                if (!ex.Message.Equals("Only one operation can be active at a time"))
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                // Any other failure is reported as a cancel.
                OnMediaCanceled(this, EventArgs.Empty);
            }
        }

        public async Task PickPicture()
        {
            try
            {
                FileResult fileResult = await Xamarin.Essentials.MediaPicker.PickPhotoAsync();
                if (fileResult != null)
                {
                    if (OnMediaCanceled != null && OnMediaCaptured != null)
                    {
                        // Picked gallery images do not set DeleteSource.
                        OnMediaCaptured(this, new MediaPickerArgs { FileResultPath = fileResult.FullPath, FileResultStream = await fileResult.OpenReadAsync() });
                    }
                }
                else
                {
                    if (OnMediaCanceled != null && OnMediaCaptured != null)
                    {
                        OnMediaCanceled(this, EventArgs.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                OnMediaCanceled(this, EventArgs.Empty);
            }
        }
    }
}
