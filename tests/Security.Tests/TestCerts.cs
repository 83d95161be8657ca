/*
 * Loads the two PFX test certificates once from the test output directory and parses XML strings
 * for the signature tests.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

namespace Security.Tests
{
    /// <summary>Self-signed test certificates made with openssl (password "test").</summary>
    static class TestCerts
    {
        public static readonly X509Certificate2 Signer = Load("signer.pfx");
        public static readonly X509Certificate2 Other = Load("other.pfx");

        static X509Certificate2 Load(string name)
        {
            return new X509Certificate2(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name), "test", X509KeyStorageFlags.Exportable);
        }

        public static XmlDocument Xml(string xml)
        {
            XmlDocument doc = new XmlDocument();
            // Keeps whitespace exactly as given, so the text that is signed matches the text that
            // is verified.
            doc.PreserveWhitespace = true;
            doc.LoadXml(xml);
            return doc;
        }
    }
}
