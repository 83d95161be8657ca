/*
 * Finds a certificate in a platform "My" store by serial number and issuer, and checks that a
 * certificate's chain builds. Both report failure by throwing SignatureException with a message
 * built from one of the two format strings below.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace telraTro
{
    public static class CertificateStore
    {
        /// <summary>
        /// Filled by VerifyCert: {0} is the one-based position of the signature, {1} the subject's
        /// simple name, and {2} the chain status texts joined by single spaces.
        /// </summary>
        public static string sigCertNotValid = "Certifikat v {0}. podpisu ni veljaven! (Podpisnik: {1}, Status: {2})";
        /// <summary>
        /// Filled by GetCertBySerialAndIssuer with the serial and issuer exactly as they were
        /// passed in.
        /// </summary>
        public static string sigCertNotFound = "Certifikata s serijsko številko {0} izdajatelja {1} ni mogoče najti!";

        public static string GetCertName(X509Certificate2 cert)
        {
            // The false argument takes the simple name from the subject rather than the issuer.
            return cert.GetNameInfo(X509NameType.SimpleName, false);
        }

        public static void VerifyCert(int index, X509Certificate2 cert, bool onlineCRLVerification)
        {
            X509Chain chain = new X509Chain();
            // Online lets chain building fetch revocation lists over the network; Offline checks
            // only revocation data already cached locally.
            chain.ChainPolicy.RevocationMode = onlineCRLVerification ? X509RevocationMode.Online : X509RevocationMode.Offline;

            if (!chain.Build(cert))
            {
                // Each status text is trimmed and followed by one space, and the whole is trimmed
                // before use. For example, "Revoked " and "Expired" become "Revoked Expired".
                string status = "";
                foreach (X509ChainStatus s in chain.ChainStatus)
                    status += s.StatusInformation.Trim() + " ";
                // The index is zero-based, so index 0 is reported as signature 1.
                throw new SignatureException(string.Format(sigCertNotValid, index + 1, GetCertName(cert), status.Trim()));
            }
        }

        public static X509Certificate2 GetCertBySerialAndIssuer(string serial, string issuer, StoreLocation location, bool validOnly)
        {
            X509Store store = new X509Store(StoreName.My, location);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                // With validOnly set, Find returns only certificates that are currently valid. The
                // loop then keeps the first match whose Issuer string equals the argument exactly,
                // using a case-sensitive, ordinal comparison.
                X509Certificate2Collection found = store.Certificates.Find(X509FindType.FindBySerialNumber, serial, validOnly);
                foreach (X509Certificate2 cert in found)
                    if (cert.Issuer.Equals(issuer))
                        return cert;
            }
            finally
            {
                // This also runs when the loop returns from inside the try, so the store is always
                // closed.
                store.Close();
            }
            // Reached when no certificate has that serial or none has a matching issuer.
            throw new SignatureException(string.Format(sigCertNotFound, serial, issuer));
        }
    }
}
