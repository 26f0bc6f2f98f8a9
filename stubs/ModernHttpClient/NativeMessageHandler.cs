// Stand-in for ModernHttpClient: NativeMessageHandler over HttpClientHandler. Pins and the client
// certificate are TLS matters, so they apply to https connections only.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

namespace ModernHttpClient
{
    public class Pin
    {
        public string Hostname { get; set; }

        public string[] PublicKeys { get; set; }
    }

    public class ClientCertificate
    {
        public string RawData { get; set; }

        public string Passphrase { get; set; }
    }

    public class TLSConfig
    {
        public List<Pin> Pins { get; set; }

        public ClientCertificate ClientCertificate { get; set; }
    }

    public class NativeMessageHandler : HttpClientHandler
    {
        private readonly TLSConfig _tlsConfig;

        /// <summary>
        /// throwOnCaptiveNetwork and cookieHandler are ignored here; ModernHttpClient, when the
        /// flag is set, throws a CaptiveNetworkException if the response comes from a host other
        /// than the one requested.
        /// </summary>
        public NativeMessageHandler(bool throwOnCaptiveNetwork, TLSConfig tlsConfig, object cookieHandler = null, IWebProxy proxy = null)
        {
            _tlsConfig = tlsConfig ?? new TLSConfig();
            if (proxy != null)
            {
                Proxy = proxy;
            }
            ServerCertificateCustomValidationCallback = CheckPins;
        }

        public bool DisableCaching { get; set; }

        public TimeSpan? Timeout { get; set; }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (DisableCaching)
            {
                request.Headers.CacheControl = new CacheControlHeaderValue { NoCache = true };
            }
            if (request.RequestUri.Scheme == Uri.UriSchemeHttps && !string.IsNullOrEmpty(_tlsConfig.ClientCertificate?.RawData) && ClientCertificates.Count == 0)
            {
                ClientCertificates.Add(X509CertificateLoader.LoadPkcs12(Convert.FromBase64String(_tlsConfig.ClientCertificate.RawData), _tlsConfig.ClientCertificate.Passphrase));
            }
            using (var timeout = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                if (Timeout.HasValue)
                {
                    timeout.CancelAfter(Timeout.Value);
                }
                return await base.SendAsync(request, timeout.Token).ConfigureAwait(false);
            }
        }

        private bool CheckPins(HttpRequestMessage request, X509Certificate2 certificate, X509Chain chain, System.Net.Security.SslPolicyErrors errors)
        {
            var pins = _tlsConfig.Pins?.Where(p => p.Hostname == request.RequestUri.Host && p.PublicKeys?.Length > 0).ToList();
            if (pins == null || pins.Count == 0)
            {
                return errors == System.Net.Security.SslPolicyErrors.None;
            }
            var chainKeys = chain.ChainElements.Cast<X509ChainElement>()
                .Select(e => "sha256/" + Convert.ToBase64String(SHA256.HashData(e.Certificate.PublicKey.ExportSubjectPublicKeyInfo())));
            if (!pins.Any(p => p.PublicKeys.Intersect(chainKeys).Any()))
            {
                throw new OperationCanceledException("Pin mismatch for " + request.RequestUri.Host);
            }
            return true;
        }
    }
}
