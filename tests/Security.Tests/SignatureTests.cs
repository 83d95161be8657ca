/*
 * xUnit tests for the Signature class. Each test builds a small document through TestCerts and
 * signs it in one of four ways: enveloped, detached, XAdES, or with a SignedInfo written by hand.
 * It then checks that Verify returns the signer's certificate. It also checks that a changed
 * document, a missing node, an unsupported algorithm, an absent certificate or an untrusted chain
 * raises SignatureException. Documents are built fresh in each test; only the static certificates
 * in TestCerts are shared.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Security.Cryptography;
using XmlDsigC14NTransform = System.Security.Cryptography.Xml.XmlDsigC14NTransform;
using System.Xml;
using telraTro;
using Xunit;

namespace Security.Tests
{
    public class SignatureTests
    {
        /// <summary>
        /// XML-DSig namespace, used to find the Signature element by namespace rather than by
        /// prefix.
        /// </summary>
        const string Ds = "http://www.w3.org/2000/09/xmldsig#";
        /// <summary>
        /// The Racun element carries Id r1 so detached signing can reference it, and the empty Sig
        /// element is where a detached signature is placed.
        /// </summary>
        const string Invoice = "<Invoice><Racun Id=\"r1\"><Amount>10</Amount></Racun><Sig /></Invoice>";

        /// <summary>
        /// Wraps Verify on a fresh Signature: all chooses between checking every signature or only
        /// the last, verifyCert adds certificate chain checking, and the last argument is always
        /// false in these tests.
        /// </summary>
        static List<System.Security.Cryptography.X509Certificates.X509Certificate2> Verify(XmlDocument doc, bool all = true, bool verifyCert = false)
        {
            return new Signature().Verify(doc, all, verifyCert, false);
        }

        [Fact]
        public void EnvelopedSignatureVerifies_ChangedDocumentIsRefusedNamingSigner()
        {
            XmlDocument doc = TestCerts.Xml(Invoice);
            new Signature().SignEnveloped(doc, TestCerts.Signer);
            // Verify returns one certificate per checked signature, so a single entry with the
            // signer's thumbprint means the enveloped signature passed.
            Assert.Equal(TestCerts.Signer.Thumbprint, Assert.Single(Verify(doc)).Thumbprint);

            // Changing Amount after signing breaks the reference digest, and the error is expected
            // to carry the text Test signer, identifying whose signature failed.
            doc.GetElementsByTagName("Amount")[0].InnerText = "11";
            SignatureException ex = Assert.Throws<SignatureException>(() => Verify(doc));
            Assert.Contains("Test signer", ex.Message);
        }

        [Fact]
        public void DetachedSignatureOnNamedNodeVerifies_MissingNodeIsRefused()
        {
            XmlDocument doc = TestCerts.Xml(Invoice);
            // Signs only the element with Id r1 and puts the signature under the element named
            // Sig, as the next line confirms.
            new Signature().SignDetached(doc, TestCerts.Signer, new List<string> { "r1" }, "Sig");
            Assert.Equal("Sig", doc.GetElementsByTagName("Signature", Ds)[0].ParentNode.Name);
            Assert.Single(Verify(doc));

            // A placement element that does not exist must fail at signing time rather than
            // produce an unplaced signature.
            Assert.Throws<SignatureException>(() =>
                new Signature().SignDetached(TestCerts.Xml(Invoice), TestCerts.Signer, new List<string> { "r1" }, "Missing"));
        }

        [Fact]
        public void XadesSignatureHoldsQualifyingPropertiesForItsIdAndVerifies()
        {
            XmlDocument doc = TestCerts.Xml("<Invoice><Racun><Amount>10</Amount></Racun></Invoice>");
            // Signs in XAdES form; the test then requires QualifyingProperties to sit inside a
            // ds:Object and its Target to point at the signature's own Id.
            new Signature().SignXADES(doc, new NameValueCollection { { "Racun", "data" } }, TestCerts.Signer, null);

            XmlElement sig = (XmlElement)doc.GetElementsByTagName("Signature", Ds)[0];
            XmlElement qp = (XmlElement)sig.GetElementsByTagName("QualifyingProperties", "http://uri.etsi.org/01903/v1.1.1#")[0];
            Assert.Equal("Object", qp.ParentNode.LocalName);
            Assert.Equal("#" + sig.GetAttribute("Id"), qp.GetAttribute("Target"));
            Assert.Single(Verify(doc));
        }

        [Fact]
        public void RsaSha256SignsAndVerifies_UnsupportedMethodsAreRefused()
        {
            Signature signer = new Signature();
            signer.SignatureMethod = Signature.XmlDisgRSASHA256SignatureMethodUrl;
            signer.DigestMethod = Signature.XmlDisgSHA256DigestMethodUrl;
            // VerifySignMethods must accept the RSA-SHA256 and SHA-256 pair, and both URLs must
            // then appear in the signed output.
            signer.VerifySignMethods();
            XmlDocument doc = TestCerts.Xml(Invoice);
            signer.SignEnveloped(doc, TestCerts.Signer);
            Assert.Contains(Signature.XmlDisgRSASHA256SignatureMethodUrl, doc.OuterXml);
            Assert.Contains(Signature.XmlDisgSHA256DigestMethodUrl, doc.OuterXml);
            Assert.Single(Verify(doc));

            // Each refused setting is tried on a fresh Signature, so only one method differs from
            // the defaults at a time.
            Signature sha512 = new Signature();
            sha512.SignatureMethod = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha512";
            Assert.Throws<SignatureException>(() => sha512.VerifySignMethods());
            sha512 = new Signature();
            sha512.DigestMethod = "http://www.w3.org/2001/04/xmlenc#sha512";
            Assert.Throws<SignatureException>(() => sha512.VerifySignMethods());
        }

        [Fact]
        public void OnlyTheLastSignatureIsCheckedUnlessAllIsSet()
        {
            XmlDocument doc = TestCerts.Xml(Invoice);
            // Other's signature is invalidated by the Amount change that follows, while Signer
            // then signs the changed document.
            new Signature().SignEnveloped(doc, TestCerts.Other);
            doc.GetElementsByTagName("Amount")[0].InnerText = "11";
            new Signature().SignEnveloped(doc, TestCerts.Signer);

            // With all false only the last signature, Signer's, is checked and passes; with all
            // true the broken first one makes verification throw.
            Assert.Equal(TestCerts.Signer.Thumbprint, Assert.Single(Verify(doc, false)).Thumbprint);
            Assert.Throws<SignatureException>(() => Verify(doc, true));
        }

        [Fact]
        public void SignatureWithoutCertificateIsRefused()
        {
            Signature signer = new Signature();
            // The signature is written without the certificate in KeyInfo, and such a signature
            // must be refused.
            signer.IncludeCertPublicKey = false;
            XmlDocument doc = TestCerts.Xml(Invoice);
            signer.SignEnveloped(doc, TestCerts.Signer);
            Assert.Throws<SignatureException>(() => Verify(doc));
        }

        [Fact]
        public void SignatureOverRelativeFileVerifies_ChangedFileIsRefused()
        {
            // A unique relative name in the working directory makes the Reference URI a relative
            // file path and avoids clashes between runs.
            string name = "detached-" + Guid.NewGuid().ToString("N") + ".txt";
            File.WriteAllText(name, "invoice body");
            try
            {
                // Hand-built SignedInfo whose single Reference points at the file, with its digest
                // computed by CalcHash over the raw file bytes.
                string signedInfo = "<SignedInfo xmlns=\"" + Ds + "\"><CanonicalizationMethod Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" />"
                    + "<SignatureMethod Algorithm=\"" + Signature.XmlDisgRSASHA1SignatureMethodUrl + "\" /><Reference URI=\"" + name + "\">"
                    + "<DigestMethod Algorithm=\"" + Signature.XmlDisgSHA1DigestMethodUrl + "\" /><DigestValue>"
                    + new Signature().CalcHash(Signature.XmlDisgSHA1DigestMethodUrl, File.ReadAllBytes(name)) + "</DigestValue></Reference></SignedInfo>";
                // Canonicalizes SignedInfo with inclusive C14N, matching its declared
                // CanonicalizationMethod, and signs the SHA-1 digest with the signer's private
                // key.
                XmlDsigC14NTransform c14n = new XmlDsigC14NTransform();
                c14n.LoadInput(TestCerts.Xml(signedInfo));
                byte[] value = ((RSACryptoServiceProvider)TestCerts.Signer.PrivateKey).SignHash(
                    c14n.GetDigestedOutput(new SHA1Managed()), CryptoConfig.MapNameToOID("SHA1"));
                XmlDocument doc = TestCerts.Xml("<Message><Signature xmlns=\"" + Ds + "\">" + signedInfo
                    + "<SignatureValue>" + Convert.ToBase64String(value) + "</SignatureValue><KeyInfo><X509Data><X509Certificate>"
                    + Convert.ToBase64String(TestCerts.Signer.RawData) + "</X509Certificate></X509Data></KeyInfo></Signature></Message>");

                Assert.Single(Verify(doc));
                // Verification must still succeed while another handle holds the file open for
                // reading with read sharing.
                using (new FileStream(name, FileMode.Open, FileAccess.Read, FileShare.Read)) // open in a viewer
                    Assert.Single(Verify(doc));
                // New file content gives a different digest, so verification must now fail.
                File.WriteAllText(name, "invoice body, changed");
                Assert.Throws<SignatureException>(() => Verify(doc));
            }
            finally
            {
                // Runs even when an assertion fails, so no temporary file is left behind.
                File.Delete(name);
            }
        }

        [Fact]
        public void VerifyCertRefusesCertificateWithoutTrustedChain()
        {
            XmlDocument doc = TestCerts.Xml(Invoice);
            new Signature().SignEnveloped(doc, TestCerts.Signer);
            // The self-signed test certificate has no trusted chain, so chain checking must refuse
            // it, naming the signer.
            SignatureException ex = Assert.Throws<SignatureException>(() => Verify(doc, true, true));
            Assert.Contains("Test signer", ex.Message);
        }
    }
}
