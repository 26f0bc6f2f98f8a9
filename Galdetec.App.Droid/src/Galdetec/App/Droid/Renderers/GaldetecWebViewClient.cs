/*
 * Drives an Android WebView and reports its navigation and certificate outcomes through four
 * delegate properties. When a page finishes loading, the certificate's public key string is
 * compared with the pinned constant, but only while the login_process configuration is empty.
 * Otherwise, and for every SSL error, a single outcome is reported. IAppConfig comes from the
 * container through IContainerHost, and every handler property must be assigned before loading
 * starts because each is invoked without a null check.
 */
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Webkit;
using Android.Widget;
using Autofac;
using Galdetec.App.Core.Infrastructure.Ioc;
using Galdetec.App.Droid.Helpers;
using Galdetec.App.Interfaces;
using System;

namespace Galdetec.App.Droid.Renderers
{
    public class GaldetecWebViewClient : WebViewClient, IContainerHost
    {
        private const string Deploy = "PRO";

        /// <summary>
        /// The key is compared as a plain string with Certificate.PublicKeyString, so both must use
        /// the same encoding and letter case.
        /// </summary>
        private const string PinnedPublicKey = "3082010A0282010100DD419A3F2CEA3F5BCFD25C5004780904D4DD0DF94A4C88B4026AD0333CCA16CCFA62130D1E6F8DD6DD9C9B1CD2661158F507A06878074F4A17A9E9AC522ADD731ED09BB1407E8DCACECFF717AE3C2B73A17C911A80215C8C31535EAB40A14F76039AC4B2B798FB52EB52D106725A920F8F0F00C91AE1BBA14CE6C5979FBFA31B973E7A81CB4D8A49D2337248673A4CB8B97DB2942DCEEC0F7BAFEBCBD287F3367A4E3B535938815FFC2E7EF7250B7263E74D62214E25CC03D281128243D1A9F0AE1F92D472657F9F2003EF1370B5F02416ADB218765C69DDE980151842BEA4E341A527260B1E7469EAF8738D7B91E4AE9B45C5A8213ED65D269F4026E4C7074D0203010001";

        private IAppConfig _appConfig;

        public EventHandler<string> OnNavigated { get; set; }

        public EventHandler<string> OnNavigating { get; set; }

        public EventHandler<object> OnInvalidCertificate { get; set; }

        public EventHandler<object> OnValidCertificate { get; set; }

        public GaldetecWebViewClient()
        {
            Bootstrapper.InjectContainerToHost(this);
        }

        void IContainerHost.SetContainer(IContainer container)
        {
            _appConfig = container.Resolve<IAppConfig>();
        }

        public override void OnReceivedSslError(Android.Webkit.WebView view, SslErrorHandler handler, Android.Net.Http.SslError error)
        {
            // Every SSL error is reported as an invalid certificate with null event data.
            OnInvalidCertificate(this, null);
        }

        public override void OnPageStarted(Android.Webkit.WebView view, string url, Bitmap favicon)
        {
            base.OnPageStarted(view, url, favicon);

            // The base method runs first, and then the starting URL is passed to OnNavigating.
            OnNavigating(this, url);
        }

        public override void OnPageFinished(Android.Webkit.WebView view, string url)
        {
            // isLogin is true when the login_process setting is null or empty, and only then is
            // the pinned key checked.
            bool isLogin = string.IsNullOrEmpty(_appConfig.GetConfiguration("login_process"));

            Certificate cert = null;

            // A page with no certificate leaves cert null, which the pinned check counts as
            // invalid.
            if (view.Certificate != null)
            {
                cert = new Certificate(view.Url, view.Certificate);
            }

            // Deploy is the constant "PRO", so this branch depends only on isLogin.
            if (Deploy.Equals("PRO") && isLogin)
            {
                if (cert == null || !cert.PublicKeyString.Equals(PinnedPublicKey))
                {
                    OnInvalidCertificate(this, null);
                }
                else
                {
                    OnValidCertificate(this, null);
                }
            }
            else
            {
                OnValidCertificate(this, null);
            }

            // Each loaded page is scrolled back to the top before OnNavigated fires.
            view.ScrollTo(0, 0);

            OnNavigated(this, url);
            
            base.OnPageFinished(view, url);
        }

        public override void OnReceivedError(Android.Webkit.WebView view, [GeneratedEnum] ClientError errorCode, string description, string failingUrl)
        {
            // The description must match this text exactly. A disconnected network is broadcast
            // through MessagingCenter as "ConnectivityError" with this client as the sender, and
            // the base handler is skipped.
            if (description == "net::ERR_INTERNET_DISCONNECTED")
            {
                Xamarin.Forms.MessagingCenter.Send<object>(this, "ConnectivityError");
            }
            else
            {
                base.OnReceivedError(view, errorCode, description, failingUrl);
            }
        }

        public override void OnReceivedError(Android.Webkit.WebView view, IWebResourceRequest request, WebResourceError error)
        {
            base.OnReceivedError(view, request, error);
        }

        public override void OnReceivedHttpError(Android.Webkit.WebView view, IWebResourceRequest request, WebResourceResponse errorResponse)
        {
            base.OnReceivedHttpError(view, request, errorResponse);
        }
    }
}
