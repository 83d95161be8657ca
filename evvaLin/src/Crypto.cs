/*
 * Encrypts and decrypts byte arrays in two ways: as an XML Encryption envelope, where a fresh 3DES
 * session key encrypts the data and the certificate's RSA public key wraps that session key, or
 * with Rijndael in CBC mode with PKCS7 padding, where the key and IV come from fixed strings held
 * by the class or from the certificate itself. The public certificate overloads choose between
 * these by usePrivateKey: true goes to the private XML methods, false to GetSec plus
 * GetCryptoAlgorithm. GetCryptoAlgorithm fixes the block and key size, so any key and IV handed to
 * it must match those sizes. Each decrypt path must use the same settings as the encrypt path that
 * made the data, or it gives wrong bytes or a padding error.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using System.Security.Cryptography.Pkcs;
using System.Text;

namespace evvaLin
{

    public class Crypto
    {
        /// <summary>
        /// 192 bits is a 24-byte 3DES key, that is three 8-byte DES keys.
        /// </summary>
        private const int C3DES_KEYSIZE = 192;
        private const string ENCRYPTION_CERTIFICATE_METHOD_3DES = "http://www.w3.org/2001/04/xmlenc#tripledes-cbc";
        private const string ENCRYPTION_CERTIFICATE_METHOD_RSA = "http://www.w3.org/2001/04/xmlenc#rsa-1_5";

        /// <summary>
        /// These strings become keys and IVs through UTF-8 in the fields below; in the default
        /// 256-bit mode each must encode to 32 bytes, in the java mode to 16 bytes.
        /// </summary>
        private const string chKeyUni = "PLACEHOLDER_AES_KEY_32_BYTES_XXX";
        private const string chIV = "PLACEHOLDER_AES_IV__32_BYTES_XXX";
        private const string chKeyJava = "PLACEHOLDER_KEY_";
        private const string chIVJava = "PLACEHOLDER_IV__";

        // Pri tem nacinu enkripciije/dekripciije je potrebno podati tudi certificate
        // Potrebno je zakodirati vsak file posebej
        private byte[] Encrypt(X509Certificate2 cert, byte[] data)
        {
            // Create the a new session key object for encrypting the xml data.
            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Mode = CipherMode.CBC;

            // Generate Session Key and IV
            tdes.KeySize = C3DES_KEYSIZE;
            // A new key and IV are made on every call, so no two outputs share a session key; only
            // the key is later wrapped with RSA.
            tdes.GenerateKey();
            tdes.GenerateIV();

            // Encrypt the stream with the session key
            EncryptedXml encryptedXml = new EncryptedXml();
            // EncryptedXml.EncryptData puts the IV in front of the ciphertext in CBC mode, which
            // is how Decrypt recovers it without it being stored anywhere else.
            byte[] encryptedData = encryptedXml.EncryptData(data, tdes);

            // Create an public key object for encrypting the session key
            EncryptedData encryptedData3Des = new EncryptedData();
            // A null Type leaves the Type attribute out, as the content is raw bytes and not an
            // XML element or its content.
            encryptedData3Des.Type = null;

            // This is the standard 3DES encryption URL
            encryptedData3Des.EncryptionMethod =
              new EncryptionMethod(ENCRYPTION_CERTIFICATE_METHOD_3DES);

            encryptedData3Des.CipherData.CipherValue = encryptedData;

            RSACryptoServiceProvider key = new RSACryptoServiceProvider();
            // Exporting with false copies only the public parameters, so this provider can wrap
            // keys but not unwrap them.
            key.FromXmlString(cert.PublicKey.Key.ToXmlString(false));

            // false selects RSA PKCS#1 v1.5 rather than OAEP, matching the rsa-1_5 method URI and
            // the DecryptKey call in Decrypt.
            byte[] encryptedKey = EncryptedXml.EncryptKey(tdes.Key, key, false);

            EncryptedKey encK = new EncryptedKey();
            encK.CipherData = new CipherData(encryptedKey);

            encK.EncryptionMethod = new EncryptionMethod(ENCRYPTION_CERTIFICATE_METHOD_RSA);
            encryptedData3Des.KeyInfo = new KeyInfo();
            encryptedData3Des.KeyInfo.AddClause(new KeyInfoEncryptedKey(encK));

            // The result is the serialized EncryptedData element as UTF-8 text, which is the input
            // Decrypt expects.
            return Encoding.UTF8.GetBytes(encryptedData3Des.GetXml().OuterXml);

        }

        private byte[] Decrypt(X509Certificate2 cert, byte[] encData)
        {

            // Create xml doc
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            // With no resolver, loading never fetches external DTDs or entities named in the
            // input.
            doc.XmlResolver = null;

            // Load xml
            using (MemoryStream fStream = new MemoryStream(encData))
            {
                doc.Load(fStream);
            }

            // Create EncryptedData object
            EncryptedData encData3Des = new EncryptedData();

            // Set serialized element
            encData3Des.LoadXml(doc.DocumentElement);

            // Find encrypted key
            EncryptedKey ek = null;

            // Only the first EncryptedKey clause is used; if the KeyInfo has none, the method ends
            // in the exception below.
            foreach (var item in encData3Des.KeyInfo)
            {

                if (item is KeyInfoEncryptedKey)
                {
                    KeyInfoEncryptedKey kiek = (KeyInfoEncryptedKey)item;

                    ek = kiek.EncryptedKey;

                    break;
                }

            }

            // Extract Key from encrypted key
            if (ek != null)
            {
                // The certificate must carry a private key of type RSACryptoServiceProvider,
                // otherwise this cast throws.
                RSACryptoServiceProvider key = (RSACryptoServiceProvider)cert.PrivateKey;

                byte[] symKey = EncryptedXml.DecryptKey(ek.CipherData.CipherValue, key, false);

                // Decrypt data
                TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();

                tdes.Mode = CipherMode.CBC;
                // No IV is set here because DecryptData reads it from the front of the cipher
                // value.
                tdes.Key = symKey;

                EncryptedXml encDoc = new EncryptedXml();
                return encDoc.DecryptData(encData3Des, tdes);

            }
            else throw new ApplicationException("Error decrypting file: Key not found!");
        }

        /// <summary>
        /// With java set, block and key are 128 bits; otherwise both are 256 bits, a block size
        /// that Rijndael allows but AES does not.
        /// </summary>
        private RijndaelManaged GetCryptoAlgorithm(bool java=false)
        {
            RijndaelManaged myRijndaelAlg = new RijndaelManaged();

            myRijndaelAlg.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
            myRijndaelAlg.Mode = System.Security.Cryptography.CipherMode.CBC;

            if (java) {
                myRijndaelAlg.KeySize = 128;
                myRijndaelAlg.BlockSize = 128;
            }
            else
            {
                myRijndaelAlg.KeySize = 256;
                myRijndaelAlg.BlockSize = 256;
            }

            return myRijndaelAlg;
        }
        /// <summary>
        /// These are instance fields, so each Crypto object encodes the constant strings again when
        /// it is created.
        /// </summary>
        byte[] pKey = Encoding.UTF8.GetBytes(chKeyUni);
        byte[] pIV = Encoding.UTF8.GetBytes(chIV);

        byte[] pKeyJava = Encoding.UTF8.GetBytes(chKeyJava);
        byte[] pIVJava = Encoding.UTF8.GetBytes(chIVJava);

       
        /// <summary>
        /// Uses only the 256-bit key and IV, so it reverses Encrypt(data) called with java false.
        /// </summary>
        public byte[] Decrypt(byte[] encData)
        {
           
            using (MemoryStream encryptedStream = new MemoryStream(encData))
            {

                // create CryptoStream
          
                using (CryptoStream cs = new CryptoStream(encryptedStream,
                                                  GetCryptoAlgorithm().CreateDecryptor(pKey, pIV),
                                                  CryptoStreamMode.Read))
                {
                    using (MemoryStream ms = new MemoryStream())
                    {

                        int bufferSize = 1024;
                        Byte[] buffer = new Byte[bufferSize];

                        while (true)
                        {

                            int siz = cs.Read(buffer, 0, bufferSize);

                            if (siz > 0) ms.Write(buffer, 0, siz);

                            // The loop stops at the first read that fills less than the buffer,
                            // which is taken as the end of the plaintext.
                            if (siz < bufferSize) break;
                        }
                        return ms.ToArray();
                    }
                }
            }
        }


        public byte[] Encrypt(byte[] data, bool java = false)
        {
            byte[] encChunk = null;
            
            using (MemoryStream ms = new MemoryStream())
            {
                byte[] key = pKey, IV = pIV;

                // The key, the IV and the algorithm sizes all switch together; mixing 16-byte keys
                // with the 256-bit algorithm would throw.
                if (java) { key = pKeyJava; IV = pIVJava; }

                using (CryptoStream cs = new CryptoStream(ms,
                                                GetCryptoAlgorithm(java).CreateEncryptor(key, IV),
                                                CryptoStreamMode.Write))
                {

                    cs.Write(data, 0, data.Length);
                    // FlushFinalBlock writes the last padded block before ms is read; with 32-byte
                    // blocks, 100 input bytes give 28 pad bytes and a 128-byte result, or 112
                    // bytes in java mode.
                    cs.FlushFinalBlock();

                    encChunk = ms.ToArray();
                }
            }

            return encChunk;
        }

        /// <summary>
        /// Encrypt data with the certificate
        /// </summary>
        /// <param name="cert"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public byte[] Encrypt(X509Certificate2 cert, byte[] data, bool usePrivateKey = true)
        {
            // true takes the XML envelope route, whose decryption needs the certificate's private
            // key; false derives both key and IV from the certificate alone.
            if (usePrivateKey)
            {
                return this.Encrypt(cert, data);
            }

            byte[] encChunk = null;

            using (MemoryStream ms = new MemoryStream())
            {
                byte[] IV;

                // Derive the key from the public key and the IV from the fingerprint
                byte[] key = this.GetSec(cert, out IV);

                using (CryptoStream cs = new CryptoStream(ms,
                                                GetCryptoAlgorithm().CreateEncryptor(key, IV),
                                                CryptoStreamMode.Write))
                {

                    cs.Write(data, 0, data.Length);
                    cs.FlushFinalBlock();

                    encChunk = ms.ToArray();
                }
            }

            return encChunk;
        }

        /// <summary>
        /// Generate crypto stuff from the certificate 
        /// </summary>
        /// <param name="cert"></param>
        /// <returns></returns>
        private byte[] GetSec(X509Certificate2 cert, out byte[] IV)
        {

            // Fingerprint as the IV derived from the certificate
            string fingerprint = cert.GetCertHashString();

            // We need exactly 32 bytes for the AES
            if (fingerprint.Length > 32)
                fingerprint = fingerprint.Substring(0, 32);

            // Need the IV later on while decrypting
            IV = Encoding.UTF8.GetBytes(fingerprint);

            // Get the certificates public key
            byte[] bSec = cert.GetPublicKey();

            // Take the first 32 bytes of the public key, padded with zeros
            byte[] key = new byte[32];

            // The key is the first 32 bytes of the encoded public key, padded with zero bytes when
            // the key is shorter, so it always has the 32 bytes that the 256-bit algorithm needs.
            int len = bSec.Length;

            for (int i = 0; i < 32; i++)
            {
                // for longer keys take just those 32 bytes
                if (i < len)
                    key[i] = bSec[i];
                else
                    key[i] = 0;
            }

            // IV is the certificate hash as a hex string cut to 32 characters; a 40-character
            // SHA-1 hex string gives its first 32 characters, which are 32 UTF-8 bytes.
            return key;
        }



        public byte[] Decrypt(X509Certificate2 cert, byte[] encData, bool usePrivateKey = true)
        {

            // This must match the flag used when encrypting, because the two routes produce
            // different formats.
            if (usePrivateKey)
            {
                return this.Decrypt(cert, encData);
            }

            byte[] chunk;
            byte[] IV;


            using (MemoryStream encryptedStream = new MemoryStream(encData))
            {
                // create CryptoStream
                using (CryptoStream cs = new CryptoStream(encryptedStream,
                                                GetCryptoAlgorithm().CreateDecryptor(this.GetSec(cert, out IV), IV),
                                                CryptoStreamMode.Read))
                {
                    using (MemoryStream ms = new MemoryStream())
                    {

                        int blockSize = 1024;
                        Byte[] buffer = new Byte[blockSize];
                      

                        while (true)
                        {

                            int bytesRead = cs.Read(buffer, 0, blockSize);

                            if (bytesRead > 0)
                                ms.Write(buffer, 0, bytesRead);

                            // Same short-read stop rule as Decrypt(byte[]); the result is the
                            // plaintext collected so far.
                            if (bytesRead < blockSize)
                                break;
                        }

                        return ms.ToArray();
                    }
                }
            }
        }

    }
}
