/*
 * Exposes the result of the latest navigation through WebNavigationResult, which is updated from
 * the Navigated event.
 */
using Xamarin.Forms;

namespace Galdetec.App.Components
{
    public class ExtendedWebView : WebView
    {
        public ExtendedWebView()
        {
            Navigated += ExtendedWebView_Navigated;
        }

        private void ExtendedWebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            WebNavigationResult = e.Result;
        }

        /// <summary>
        /// Sets Success directly, without a Navigated event being raised.
        /// </summary>
        public void ExtendedWebView_Navigated()
        {
            WebNavigationResult = WebNavigationResult.Success;
        }

        /// <summary>
        /// OneWayToSource pushes the value from this control into the bound source, not the
        /// reverse.
        /// </summary>
        public static BindableProperty WebNavigationResultProperty =
            BindableProperty.Create(nameof(WebNavigationResult), typeof(WebNavigationResult),
                typeof(ExtendedWebView),
                default(WebNavigationResult),
                BindingMode.OneWayToSource);

        public WebNavigationResult WebNavigationResult
        {
            get { return (WebNavigationResult) GetValue(WebNavigationResultProperty); }
            set
            {
                if (WebNavigationResult == value) return;
                SetValue(WebNavigationResultProperty, value);
                OnPropertyChanged(nameof(WebNavigationResult));
            }
        }
    }
}
