/*
 * Installs a custom WebViewClient on the native web view the first time any element property
 * changes. The client cancels every load that reports an SSL error. When a page finishes it
 * scrolls the view to the top, raises its OnNavigated callback, and the renderer forwards that to
 * the element's ExtendedWebView_Navigated.
 */
using Android.Graphics;
using Android.Webkit;
using Galdetec.App.Components;
using System;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;

namespace Galdetec.App.Droid.Components
{
    

    public class GaldetecWebViewClient : WebViewClient
    {
        public override void OnReceivedSslError(WebView view, SslErrorHandler handler, Android.Net.Http.SslError error)
        {
            // Cancelling the handler stops the load for any SSL error and gives no option to
            // proceed.
            handler.Cancel();
        }

        public override void OnPageFinished(WebView view, string url)
        {
            view.ScrollTo(0, 0);
            OnNavigated(this, url);
            base.OnPageFinished(view, url);
        }

        /// <summary>
        /// Invoked on each page finish, so it must be assigned before a page loads.
        /// </summary>
        public EventHandler<object> OnNavigated { get; set; }

    }
    public class ExtendedWebViewRenderer : WebViewRenderer
    {
        private bool _isFirst = true;

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // The client is set only once, on the first property change, which is also the first
            // point here where Control is used.
            if (_isFirst)
            {
                var client = new GaldetecWebViewClient();
                client.OnNavigated += OnNavigated;
                Control.SetWebViewClient(client);
                _isFirst = false;
            }
        }

        private void OnNavigated(object sender, object e)
        {
            var extendedWebView = Element as ExtendedWebView;
            extendedWebView?.ExtendedWebView_Navigated();
        }
    }
   
}
