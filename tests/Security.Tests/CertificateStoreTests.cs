/*
 * Checks that GetCertBySerialAndIssuer finds a certificate added to the current user's store, and
 * that it throws SignatureException when either the serial or the issuer does not match.
 */
using System.Security.Cryptography.X509Certificates;
using telraTro;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection do not run in parallel. Both test classes in this
    /// collection change the current user's "My" store.
    /// </summary>
    [Collection("UserStore")]
    public class CertificateStoreTests
    {
        [Fact]
        public void FindsCertificateInUserStore_UnknownSerialOrIssuerThrows()
        {
            X509Certificate2 cert = TestCerts.Other;
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Add(cert);
            try
            {
                X509Certificate2 found = CertificateStore.GetCertBySerialAndIssuer(cert.SerialNumber, cert.Issuer, StoreLocation.CurrentUser, false);
                Assert.Equal(cert.Thumbprint, found.Thumbprint);
                Assert.Throws<SignatureException>(() => CertificateStore.GetCertBySerialAndIssuer("00DEAD", cert.Issuer, StoreLocation.CurrentUser, false));
                // The serial matches here and only the issuer differs, so the exact issuer
                // comparison alone causes the throw.
                Assert.Throws<SignatureException>(() => CertificateStore.GetCertBySerialAndIssuer(cert.SerialNumber, "CN=Someone else", StoreLocation.CurrentUser, false));
            }
            finally
            {
                // Removing the certificate leaves the user's store as it was before the test.
                store.Remove(cert);
                store.Close();
            }
        }
    }
}
