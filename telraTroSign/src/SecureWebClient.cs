using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace telraTro
{
    /// <summary>
    /// A WebClient whose requests carry Certificate, when set, as the TLS client certificate.
    /// </summary>
    public class SecureWebClient : WebClient
    {
        public X509Certificate2 Certificate { get; set; }

        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
            HttpWebRequest httpRequest = request as HttpWebRequest;
            if (httpRequest != null && Certificate != null)
                httpRequest.ClientCertificates.Add(Certificate);
            return request;
        }
    }
}
