/*
 * Native HTTP handler that pins the base URL's host to the given public keys and presents a client
 * certificate built from the raw data and passphrase.
 */
using System.Collections.Generic;
using System;
using ModernHttpClient;

namespace Galdetec.App.Core.Infrastructure
{
    public class GaldetecNativeMessageHandler : NativeMessageHandler
    {

        public GaldetecNativeMessageHandler(string url, string[] publicKeys, string rawData, string passPhrase)
            : base(false, new TLSConfig() {
                    Pins = new List<Pin>() {
                        new Pin() {
                            // Only the host is pinned; new Uri throws if the base URL is relative
                            // or malformed.
                            Hostname = new Uri(url).Host,
                            PublicKeys = publicKeys
                        }
                    },
                    ClientCertificate = new ClientCertificate() {
                        RawData = rawData,
                        Passphrase = passPhrase,
                    }
                }, null, null)
        {}
    }
}
