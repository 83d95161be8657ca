/*
 * Checks that GetCertList includes a certificate imported together with its private key and leaves
 * out one stored with only its public part.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using telraTro;
using Xunit;

namespace Security.Tests
{
    [Collection("UserStore")]
    public class DlgCertTests
    {
        [Fact]
        public void GetCertListKeepsOnlyCertificatesWithPrivateKey()
        {
            X509Certificate2 withKey = TestCerts.Signer;
            // A certificate built from RawData alone carries no private key.
            X509Certificate2 publicOnly = new X509Certificate2(TestCerts.Other.RawData);
            // Mono's X509Store.Add keeps no private key; certmgr imports the PFX with it.
            Process.Start("certmgr", "-add -c -p test My \"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "signer.pfx") + "\"").WaitForExit();
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Add(publicOnly);
            try
            {
                // Entries are compared by the thumbprint of OrigCert, because the copied text
                // fields could match other certificates.
                var listed = DlgCert.GetCertList().ConvertAll(c => c.OrigCert.Thumbprint);
                Assert.Contains(withKey.Thumbprint, listed);
                Assert.DoesNotContain(publicOnly.Thumbprint, listed);
            }
            finally
            {
                // withKey was imported by certmgr rather than added through this store object. It
                // is still removed by thumbprint so that the user's store ends as it began.
                store.Remove(withKey);
                store.Remove(publicOnly);
                store.Close();
            }
        }
    }
}
