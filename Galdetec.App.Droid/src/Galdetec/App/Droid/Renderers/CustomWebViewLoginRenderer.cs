/*
 * Login web view renderer. It clears cookies when created and on first attach, so each login
 * starts with no stored session. It installs a GaldetecWebViewClient once and forwards that
 * client's navigation and certificate events to the CustomWebViewLogin element. It also sends show
 * or hide activity-indicator messages through MessagingCenter.
 */
using Android.Content;
using Galdetec.App.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Webkit;
using Application = Android.App.Application;
using Galdetec.App.DTO;

[assembly: ExportRenderer(typeof(Galdetec.App.Components.CustomWebViewLogin), typeof(CustomWebViewLoginRenderer))]
namespace Galdetec.App.Droid.Renderers
{
    public class CustomWebViewLoginRenderer : WebViewRenderer
    {
        /// <summary>
        /// Makes sure the web view client is installed only on the first property change.
        /// </summary>
        private bool _isFirst = true;

        public CustomWebViewLoginRenderer(Context context) : base(context)
        {
            var cookieManager = CookieManager.Instance;
            if (cookieManager != null && cookieManager.HasCookies)
                cookieManager.RemoveAllCookie();
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);
            // A null OldElement means the first attach; cookies are accepted and cleared for a
            // fresh session.
            if (e.OldElement == null)
            {
                var cookieManager = CookieManager.Instance;
                cookieManager.SetAcceptCookie(true);
                cookieManager.RemoveAllCookie();
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Control already exists by the time properties change, so the client can be set on it
            // here, once.
            if (_isFirst)
            {
                var client = new GaldetecWebViewClient();
                client.OnNavigated += OnNavigated;
                client.OnNavigating += OnNavigating;
                client.OnInvalidCertificate += OnInvalidCertificate;
                client.OnValidCertificate += OnValidCertificate;
                Control.SetWebViewClient(client);
                _isFirst = false;
            }
        }

        private void OnInvalidCertificate(object sender, object param)
        {
            if (Element is Galdetec.App.Components.CustomWebViewLogin ltvTusDatos)
                ltvTusDatos.OnInvalidCertificate();
        }

        private void OnValidCertificate(object sender, object param)
        {
            if (Element is Galdetec.App.Components.CustomWebViewLogin ltvTusDatos)
                ltvTusDatos.OnValidCertificate();
        }

        private void OnNavigated(object sender, string url)
        {
            if (Element is Galdetec.App.Components.CustomWebViewLogin custom)
            {
                // The indicator is hidden before the element gets the loaded URL.
                MessagingCenter.Send<object>(this, "HideActivityIndicator");
                custom.OnNavigated(url);
            }
        }

        private void OnNavigating(object sender, string url)
        {
            if (Element is Galdetec.App.Components.CustomWebViewLogin custom)
            {
                // Navigation start only shows the indicator; the URL is not forwarded.
                MessagingCenter.Send<object>(this, "ShowActivityIndicator");
            }
        }
    }
}
