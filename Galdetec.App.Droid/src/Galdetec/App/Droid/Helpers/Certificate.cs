using System.Security.Cryptography.X509Certificates;
using Android.Net.Http;

namespace Galdetec.App.Droid.Helpers
{
    /// <summary>
    /// The X.509 certificate a page was served with; PublicKeyString is its public key as
    /// upper-case hex (for RSA, the DER RSAPublicKey), the form the login pin compares.
    /// </summary>
    public class Certificate
    {
        public Certificate(string url, SslCertificate sslCertificate)
        {
            var encoded = SslCertificate.SaveState(sslCertificate).GetByteArray("x509-certificate");
            PublicKeyString = X509CertificateLoader.LoadCertificate(encoded).GetPublicKeyString();
        }

        public string PublicKeyString { get; }
    }
}
