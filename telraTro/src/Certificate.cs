/*
 * Holds a certificate's subject, serial, issuer and expiry as plain settable properties, alongside
 * an X509Certificate2 object, with no validation.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace telraTro
{
    public class Certificate
    {
        private string subject;
        private string serial;
        private string issuer;
        private DateTime validTo;
        private X509Certificate2 origCert;

        public string Subject { get { return subject; } set { subject = value; } }
        public string Serial { get { return serial; } set { serial = value; } }
        public string Issuer { get { return issuer; } set { issuer = value; } }
        public DateTime ValidTo { get { return validTo; } set { validTo = value; } }
        /// <summary>
        /// Setting OrigCert leaves the other four properties unchanged, so callers must keep them
        /// in step.
        /// </summary>
        public X509Certificate2 OrigCert { get { return origCert; } set { origCert = value; } }
    }
}
