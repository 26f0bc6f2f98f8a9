/*
 * Defines a certificate description (host, hash and public key, as bytes and as strings) and a
 * callback that returns whether to accept one.
 */
namespace Galdetec.App.Components
{
    public delegate bool ShouldTrustCertificate(Components.ICertificate certificate);

    public interface ICertificate
    {
        string Host { get; }

        byte[] Hash { get; }

        string HashString { get; }

        byte[] PublicKey { get; }

        string PublicKeyString { get; }
    }
}
