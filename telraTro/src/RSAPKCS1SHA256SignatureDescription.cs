/*
 * Adds an RSA PKCS#1 v1.5 signature method that uses SHA-256. The constructor names the key,
 * digest, formatter and deformatter types by their full type names. The two overrides create the
 * formatter and deformatter and set their hash algorithm to SHA-256.
 */
using System.Security.Cryptography;

namespace telraTro
{
    /// <summary>
    /// The rsa-sha256 signature method (RSA PKCS#1 v1.5 with SHA-256) for SignedXml.
    /// </summary>
    public class RSAPKCS1SHA256SignatureDescription : SignatureDescription
    {
        public RSAPKCS1SHA256SignatureDescription()
        {
            KeyAlgorithm = typeof(RSACryptoServiceProvider).FullName;
            DigestAlgorithm = typeof(SHA256Managed).FullName;
            FormatterAlgorithm = typeof(RSAPKCS1SignatureFormatter).FullName;
            DeformatterAlgorithm = typeof(RSAPKCS1SignatureDeformatter).FullName;
        }

        public override AsymmetricSignatureDeformatter CreateDeformatter(AsymmetricAlgorithm key)
        {
            // The deformatter checks signatures over SHA-256 hashes only, matching the
            // DigestAlgorithm named in the constructor.
            RSAPKCS1SignatureDeformatter deformatter = new RSAPKCS1SignatureDeformatter(key);
            deformatter.SetHashAlgorithm("SHA256");
            return deformatter;
        }

        public override AsymmetricSignatureFormatter CreateFormatter(AsymmetricAlgorithm key)
        {
            // The formatter signs SHA-256 hash values. A hash from any other algorithm would not
            // match the SHA256 identifier it encodes.
            RSAPKCS1SignatureFormatter formatter = new RSAPKCS1SignatureFormatter(key);
            formatter.SetHashAlgorithm("SHA256");
            return formatter;
        }
    }
}
