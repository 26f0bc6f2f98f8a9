/*
 * Runs an OpenID Connect authorization request inside a web view and catches the response when the
 * page redirects to the app's redirect URI. StartFlow builds the authorize URL with a fresh nonce
 * and state. OnNavigated checks the returned state and ID-token nonce against those stored values
 * and then publishes the response through MessagingCenter. Reaching the login page outside a
 * running flow restarts the flow, and navigation events toggle an activity indicator through
 * messages. SetContainer has to run before StartFlow, because building the request reads the
 * configuration it supplies.
 */
using System;
using System.Collections.Generic;
using Autofac;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure.Ioc;
using Galdetec.App.Helpers;
using Galdetec.App.Interfaces;
using IdentityModel.Client;
using Xamarin.Forms;

namespace Galdetec.App.Components
{
    public class CustomWebViewLogin : WebView, IContainerHost
    {
        /// <summary>
        /// Both certificate flags default to true here, but the constructor starts the first-page
        /// flag at false.
        /// </summary>
        public static readonly BindableProperty IsValidCertificateProperty = BindableProperty.Create(nameof(IsValidCertificate), typeof(bool),
            typeof(CustomWebViewLogin), true, BindingMode.TwoWay);

        public static readonly BindableProperty IsValidCertificateFirstPageProperty = BindableProperty.Create(nameof(IsValidCertificateFirstPage),
            typeof(bool), typeof(CustomWebViewLogin), true, BindingMode.TwoWay);

        private IAppConfig _appConfig;
        private AuthorizeResponse _authResponse;
        private string _currentCSRFToken;
        private string _currentNonce;
        private bool _isLoginPage;

        public ShouldTrustCertificate ShouldTrustUnknownCertificate
        {
            get => _shouldTrustUnknownCertificate;
            set
            {
                if (Equals(_shouldTrustUnknownCertificate, value))
                {
                    return;
                }
                _shouldTrustUnknownCertificate = value;
                OnPropertyChanged(nameof(ShouldTrustUnknownCertificate));
            }
        }
        /// <summary>
        /// By default the delegate returns false for any certificate, so no unknown certificate is
        /// trusted.
        /// </summary>
        private ShouldTrustCertificate _shouldTrustUnknownCertificate = cert => false;

        public CustomWebViewLogin()
        {
            Bootstrapper.InjectContainerToHost(this);

            // This flag is raised again only by OnValidCertificate.
            IsValidCertificateFirstPage = false;
            IsValidCertificate = true;
            Navigating += (sender, e) =>
            {
                MessagingCenter.Send<object>(this, "ShowActivityIndicator");
            };

            Navigated += (sender, e) => OnNavigated(e.Url);
        }

        public void OnInvalidCertificate()
        {
            // Only the current-page flag drops; IsValidCertificateFirstPage keeps its earlier
            // value.
            IsValidCertificate = false;
        }

        public void OnValidCertificate()
        {
            IsValidCertificateFirstPage = true;
            IsValidCertificate = true;
        }

        public void OnNavigated(string url)
        {
            MessagingCenter.Send<object>(this, "HideActivityIndicator");

            // The URL is unescaped before the ordinal prefix test, so an encoded redirect URI also
            // matches, and the response values follow the prefix in its query.
            if (Uri.UnescapeDataString(url).StartsWith("intent://app.galdetec.com/redirect", StringComparison.Ordinal))
            {
                // The view is hidden so the redirect target is never displayed.
                IsVisible = false;
                _authResponse = new AuthorizeResponse(url);
                // A response whose state, or whose ID token's nonce, differs from the last one
                // issued is dropped silently; the view stays hidden and nothing is sent.
                if (_authResponse.Values["state"] != _currentCSRFToken || JwtDecodification.GetTokenNonce(_authResponse.Values["id_token"]) != _currentNonce)
                {
                    return;
                }

                MessagingCenter.Send(_authResponse, "AuthorizeResponse");
                return;
            }

            if (Uri.UnescapeDataString(url).StartsWith(Constants.Server("https://login.galdetec.net/identity/login"), StringComparison.Ordinal))
            {
                // StartFlow sets _isLoginPage, so loading the login page during a running flow
                // does not start it again. Any other page clears the flag, and the next visit to
                // the login page begins a fresh flow with a new nonce and state.
                if (!_isLoginPage)
                {
                    StartFlow();
                }
            }
            else
            {
                _isLoginPage = false;
            }
        }

        public void StartFlow()
        {
            // The flag is set before Source changes, so the navigation this triggers is not taken
            // as a new visit to the login page.
            _isLoginPage = true;

            var parameters = GetParameters();
            // Create appends the parameters as a query string, and assigning Source navigates the
            // view to that URL.
            var request = new RequestUrl(Constants.Server("https://login.galdetec.net/identity/connect/authorize"));
            Source = request.Create(parameters);
        }

        public Dictionary<string, string> GetParameters()
        {
            // The nonce is kept so the ID token of the response can be matched to this request.
            _currentNonce = Guid.NewGuid().ToString("N");
            // Each key in this dictionary becomes one query parameter of the authorize request.
            var parameters = new Dictionary<string, string>
            {
                { "client_id", "YOUR_CLIENT_ID" },
                { "response_type", "code id_token" },
                { "scope", "openid profile offline_access mobile_api" },
                { "redirect_uri", "intent://app.galdetec.com/redirect" },
                { "nonce", _currentNonce }
            };

            // Any configured method other than empty or "galdetec" is sent as an idp hint in
            // acr_values.
            var authenticationMethod = _appConfig.GetConfiguration("login_process");
            if (!string.IsNullOrEmpty(authenticationMethod) && authenticationMethod != "galdetec")
            {
                // For example, a configured method "corp" adds acr_values with the value
                // "idp:corp".
                parameters.Add("acr_values", $"idp:{authenticationMethod}");
            }

            _currentCSRFToken = Guid.NewGuid().ToString("N"); // The state is used for CSRF protection
            // Each call to GetParameters replaces both the stored state and the stored nonce, so
            // OnNavigated accepts only the response to the newest request.
            parameters.Add("state", _currentCSRFToken);

            return parameters;
        }

        public void ShowPwdChanged()
        {
            // The message is published with no payload; only subscribers to this message name
            // react.
            MessagingCenter.Send<object>(this, "ShowPwdChanged");
        }

        public void ShowMailSent()
        {
            MessagingCenter.Send<object>(this, "ShowMailSent");
        }

        public bool IsValidCertificate
        {
            get => (bool)GetValue(IsValidCertificateProperty);
            set
            {
                if (IsValidCertificate == value)
                {
                    return;
                }

                SetValue(IsValidCertificateProperty, value);
                OnPropertyChanged(nameof(IsValidCertificate));
            }
        }

        public bool IsValidCertificateFirstPage
        {
            get => (bool)GetValue(IsValidCertificateFirstPageProperty);
            set
            {
                if (IsValidCertificateFirstPage == value)
                {
                    return;
                }

                SetValue(IsValidCertificateFirstPageProperty, value);
                OnPropertyChanged(nameof(IsValidCertificateFirstPage));
            }
        }

        public void SetContainer(IContainer container)
        {
            _appConfig = container.Resolve<IAppConfig>();
        }
    }
}
