/*
 * Checks that Crypto's encryption round-trips with its built-in key and with a certificate, in
 * both the private-key and public-key modes. It also checks that another certificate cannot
 * recover the data.
 */
using System.Security.Cryptography;
using System.Text;
using evvaLin;
using Xunit;

namespace Security.Tests
{
    public class CryptoTests
    {
        static readonly byte[] Data = Encoding.UTF8.GetBytes("<Document>request to sign</Document>");

        [Fact]
        public void BuiltInKeyRoundTrip()
        {
            Crypto crypto = new Crypto();
            Assert.Equal(Data, crypto.Decrypt(crypto.Encrypt(Data)));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void CertificateMethodRoundTrip_WrongCertificateDoesNotDecrypt(bool usePrivateKey)
        {
            Crypto crypto = new Crypto();
            byte[] encrypted = crypto.Encrypt(TestCerts.Signer, Data, usePrivateKey);
            Assert.Equal(Data, crypto.Decrypt(TestCerts.Signer, encrypted, usePrivateKey));

            byte[] wrong = null;
            // A wrong key may either throw CryptographicException, leaving wrong null, or return
            // different bytes. Both outcomes pass the assertion below.
            try { wrong = crypto.Decrypt(TestCerts.Other, encrypted, usePrivateKey); }
            catch (CryptographicException) { }
            Assert.NotEqual(Data, wrong);
        }
    }
}
