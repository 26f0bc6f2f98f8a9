/*
 * Extension methods copy a ModalItemProperty description onto a Label, Button, Image,
 * ExtendedEntry or Editor, and return the same element so calls can be chained. Each string field
 * is read by how it is used: Style is a key into the application's resources, while Command and
 * IsEnabled are binding paths resolved against the element's binding context. Empty fields leave
 * the element unchanged, and a null description hides the element instead. For images, an http or
 * https Url starts a download through GetImageAsByteArray that later replaces the source.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Galdetec.App.Components;
using Xamarin.Forms;
using System.Net.Http;

namespace Galdetec.App.Views.Modals
{
    public static class HelperModal
    {
        /// <summary>
        /// A label has no command of its own, so a Command is wired through a tap gesture
        /// recognizer.
        /// </summary>
        public static Label SetModalItemProperty(this Label element, ModalItemProperty properties)
        {
            if (properties != null)
            {
                if (!string.IsNullOrEmpty(properties.Value))
                {
                    element.Text = properties.Value;
                }
                if (!string.IsNullOrEmpty(properties.Style))
                {
                    // The resource indexer throws when the key is missing, and the cast throws if
                    // the resource is not a Style.
                    element.Style = (Style)Xamarin.Forms.Application.Current.Resources[properties.Style];
                }
                if (!string.IsNullOrEmpty(properties.Command))
                {
                    var tgr = new TapGestureRecognizer();
                    tgr.SetBinding(TapGestureRecognizer.CommandProperty, new Binding { Path = properties.Command });
                    element.GestureRecognizers.Add(tgr);
                }

                if (!string.IsNullOrEmpty(properties.StyleId))
                {
                    element.StyleId = properties.StyleId;
                }

                if (!string.IsNullOrEmpty(properties.AutomationId))
                {
                    element.AutomationId = properties.AutomationId;
                }
                if (!string.IsNullOrEmpty(properties.IsEnabled))
                {
                    element.SetBinding(VisualElement.IsEnabledProperty, new Binding { Path = properties.IsEnabled });
                }
                // A non-blank Command reaches both blocks, and this later one clears the
                // recognizer just added, so the label ends with this one only; a Command of spaces
                // alone passes the earlier check but not this one, leaving the first recognizer in
                // place.
                if (!string.IsNullOrWhiteSpace(properties.Command))
                {
                    var iconTapGestureRecognizer = new TapGestureRecognizer();

                    // This string overload of SetBinding also treats Command as a binding path.
                    iconTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, properties.Command);
                    if (!string.IsNullOrWhiteSpace(properties.CommandParameter))
                    {
                        // Unlike in the Button and Image overloads, the parameter here is the
                        // literal string, not a binding path.
                        iconTapGestureRecognizer.CommandParameter = properties.CommandParameter;
                    }
                    // Clearing removes every recognizer on the label, including any left by
                    // earlier calls, so repeated calls do not stack tap handlers.
                    element.GestureRecognizers.Clear();
                    element.GestureRecognizers.Add(iconTapGestureRecognizer);
                }
            }
            else
            {
                // Nothing else is changed when the description is null.
                element.IsVisible = false;
            }
            return element;
        }
        /// <summary>
        /// The CommandParameter binding is set only when a Command path is also given; both are
        /// binding paths.
        /// </summary>
        public static Button SetModalItemProperty(this Button element, ModalItemProperty properties)
        {
            if (properties != null)
            {
                if (!string.IsNullOrEmpty(properties.Value))
                {
                    element.Text = properties.Value;
                }
                if (!string.IsNullOrEmpty(properties.Style))
                {
                    element.Style = (Style)Xamarin.Forms.Application.Current.Resources[properties.Style];
                }
                if (!string.IsNullOrEmpty(properties.Command))
                {
                    element.SetBinding(Button.CommandProperty, new Binding { Path = properties.Command });
                    if (!string.IsNullOrWhiteSpace(properties.CommandParameter))
                    {
                        element.SetBinding(Button.CommandParameterProperty, new Binding { Path = properties.CommandParameter });
                    }
                }

                if (!string.IsNullOrEmpty(properties.StyleId))
                {
                    element.StyleId = properties.StyleId;
                }
                if (!string.IsNullOrEmpty(properties.AutomationId))
                {
                    element.AutomationId = properties.AutomationId;
                }
                if (!string.IsNullOrEmpty(properties.IsEnabled))
                {
                    element.SetBinding(VisualElement.IsEnabledProperty, new Binding { Path = properties.IsEnabled });
                }
            }
            else
            {
                element.IsVisible = false;
            }
            return element;
        }
        /// <summary>
        /// Value names a resource holding a per-platform image rather than text, and a valid Url
        /// can later replace that image.
        /// </summary>
        public static Image SetModalItemProperty(this Image element, ModalItemProperty properties)
        {
            if (properties != null)
            {
                if (!string.IsNullOrEmpty(properties.Value))
                {
                    // The resource is cast to OnPlatform<ImageSource> and then converted
                    // implicitly to the value for the running platform.
                    element.Source = (OnPlatform<ImageSource>)Xamarin.Forms.Application.Current.Resources[properties.Value];
                }
                // Only absolute http or https addresses start a download, so an ftp address or a
                // relative path is ignored and the Value image stays.
                if (!string.IsNullOrEmpty(properties.Url) && Uri.TryCreate(properties.Url, UriKind.Absolute, out Uri uriResult)
                        && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps))
                {
                    // The async lambda is posted to the main thread and not awaited, so this
                    // method returns and Style and the other fields are set before the downloaded
                    // image replaces Source.
                    Device.BeginInvokeOnMainThread(async () =>
                    {

                        try
                        {
                            // ToArray copies the stream's bytes into an array that can back a new
                            // stream for each read.
                            var imageBytes = (await GetImageAsByteArray(properties.Url)).ToArray();
                            // The lambda returns a fresh stream over the downloaded bytes each time,
                            // so a second read by the image source starts at the beginning.
                            element.Source = ImageSource.FromStream(() => new MemoryStream(imageBytes));
                        }
                        catch (Exception)
                        {
                            // When the download fails, the image from Value, if any, stays.
                        }
                    });
                }
                if (!string.IsNullOrEmpty(properties.Style))
                {
                    element.Style = (Style)Xamarin.Forms.Application.Current.Resources[properties.Style];
                }
                // The recognizer is added beside any existing ones without clearing them, so
                // calling this twice gives the image two tap handlers.
                if (!string.IsNullOrEmpty(properties.Command))
                {
                    var tgr = new TapGestureRecognizer();
                    tgr.SetBinding(TapGestureRecognizer.CommandProperty, new Binding { Path = properties.Command });
                    if (!string.IsNullOrWhiteSpace(properties.CommandParameter))
                    {
                        tgr.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding { Path = properties.CommandParameter });
                    }
                    element.GestureRecognizers.Add(tgr);
                }

                if (!string.IsNullOrEmpty(properties.StyleId))
                {
                    element.StyleId = properties.StyleId;
                }

                if (!string.IsNullOrEmpty(properties.AutomationId))
                {
                    element.AutomationId = properties.AutomationId;
                }
            }
            else
            {
                element.IsVisible = false;
            }
            return element;
        }
        /// <summary>
        /// Value becomes the placeholder, and Command is the binding path for the entered text,
        /// which Entry.TextProperty binds two-way by default.
        /// </summary>
        public static ExtendedEntry SetModalItemProperty(this ExtendedEntry element, ModalItemProperty properties)
        {
            if (properties != null)
            {
                if (!string.IsNullOrEmpty(properties.Value))
                {
                    element.Placeholder = properties.Value;
                }
                if (!string.IsNullOrEmpty(properties.Style))
                {
                    element.Style = (Style)Xamarin.Forms.Application.Current.Resources[properties.Style];
                }
                if (!string.IsNullOrEmpty(properties.Command))
                {
                    element.SetBinding(Entry.TextProperty, new Binding { Path = properties.Command });
                }

                if (!string.IsNullOrEmpty(properties.StyleId))
                {
                    element.StyleId = properties.StyleId;
                }

                if (!string.IsNullOrEmpty(properties.AutomationId))
                {
                    element.AutomationId = properties.AutomationId;
                }
                if (!string.IsNullOrEmpty(properties.KeyboardType))
                {
                    element.Keyboard = GetKeyboardType(properties.KeyboardType);
                }
                else
                {
                    // Without a KeyboardType the keyboard is reset to one built with no flags
                    // rather than left as it was.
                    element.Keyboard = Keyboard.Create(KeyboardFlags.None);
                }
                if (!string.IsNullOrEmpty(properties.IsEnabled))
                {
                    element.SetBinding(VisualElement.IsEnabledProperty, new Binding { Path = properties.IsEnabled });
                }
            }
            else
            {
                element.IsVisible = false;
            }
            return element;
        }
        /// <summary>
        /// Text from Value is set before the Command binding, so a bound value replaces it; here
        /// PlaceHolder, not Value, supplies the placeholder.
        /// </summary>
        public static Editor SetModalItemProperty(this Editor element, ModalItemProperty properties)
        {
            if (properties != null)
            {
                if (!string.IsNullOrEmpty(properties.Value))
                {
                    element.Text = properties.Value;
                }
                if (!string.IsNullOrEmpty(properties.Style))
                {
                    element.Style = (Style)Xamarin.Forms.Application.Current.Resources[properties.Style];
                }
                if (!string.IsNullOrEmpty(properties.Command))
                {
                    element.SetBinding(Editor.TextProperty, new Binding { Path = properties.Command });
                }

                if (!string.IsNullOrEmpty(properties.StyleId))
                {
                    element.StyleId = properties.StyleId;
                }

                if (!string.IsNullOrEmpty(properties.AutomationId))
                {
                    element.AutomationId = properties.AutomationId;
                }
                if (!string.IsNullOrEmpty(properties.IsEnabled))
                {
                    element.SetBinding(VisualElement.IsEnabledProperty, new Binding { Path = properties.IsEnabled });
                }
                if (!string.IsNullOrWhiteSpace(properties.PlaceHolder))
                {
                    element.Placeholder = properties.PlaceHolder;
                }
            }
            else
            {
                element.IsVisible = false;
            }
            return element;
        }

        /// <summary>
        /// Names are matched exactly and case-sensitively, so "email" or "Number" falls back to
        /// Keyboard.Default.
        /// </summary>
        private static Keyboard GetKeyboardType(string keyboardType)
        {
            switch (keyboardType)
            {
                case "Plain":
                    return Keyboard.Plain;
                case "Chat":
                    return Keyboard.Chat;
                case "Email":
                    return Keyboard.Email;
                case "Numeric":
                    return Keyboard.Numeric;
                case "Telephone":
                    return Keyboard.Telephone;
                case "Text":
                    return Keyboard.Text;
                case "Url":
                    return Keyboard.Url;
                default:
                    return Keyboard.Default;
            }
        }

        /// <summary>
        /// A new HttpClient is created and disposed for each download, and the response body is
        /// read whatever the status code; network errors reach the caller's catch.
        /// </summary>
        private static async Task<MemoryStream> GetImageAsByteArray(string urlImage)
        {
            using (var httpClient = new HttpClient())
            {
                var result = await httpClient.GetAsync(urlImage);
                return new MemoryStream(await result.Content.ReadAsByteArrayAsync());
            }
        }
    }
}
