/*
 * Signs XmlDocuments with the private key of an X509 certificate through SignedXml and checks such
 * signatures again. It supports three signing shapes: an enveloped signature over the whole
 * document, a detached signature over elements named by Id, and a XAdES-BES style signature that
 * carries QualifyingProperties. The DigestMethod and SignatureMethod fields are applied to every
 * reference and to SignedInfo whenever they are non-empty. VerifySignMethods is the only caller of
 * InitRsaSha256, which registers the RSA-SHA256 description. Verify walks every ds:Signature
 * element and checks each one on a copy of the document from which later signatures are removed.
 * Timestamp and detached-file signatures take a manual SHA-1 digest and RSA path instead of
 * SignedXml.CheckSignature, and all validation failures surface as SignatureException built from
 * the public static message formats.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Xml;
using System.IO;

using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using System.Xml.Serialization;
using System.Security.Cryptography.Xml;


namespace telraTro
{
    /// <summary>
    /// Instances carry configuration that every signing call reads (DigestMethod, SignatureMethod,
    /// IncludeCertPublicKey) plus a per-instance flag recording whether the SHA-256 signature
    /// description has been registered.
    /// </summary>
    public class Signature
    {
        // for RSA SHA-256 signature method
        private bool pRsaSha256Initialized = false;
        /// <summary>
        /// This SHA-256 signature URL is the one that InitRsaSha256 registers with CryptoConfig;
        /// the SHA-1 URLs are passed to SignedXml as they are.
        /// </summary>
        public const string XmlDisgRSASHA256SignatureMethodUrl = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";

        // for SHA-256 digest method
        public const string XmlDisgSHA256DigestMethodUrl = "http://www.w3.org/2001/04/xmlenc#sha256";

        // SHA1 method
        public const string XmlDisgRSASHA1SignatureMethodUrl = "http://www.w3.org/2000/09/xmldsig#rsa-sha1";

        // i.V. for SHA-1 digest method
        public const string XmlDisgSHA1DigestMethodUrl = "http://www.w3.org/2000/09/xmldsig#sha1";

        //default method of creating signature - complies to old (<2015) standards
        public string DigestMethod = null;
        /// <summary>
        /// When DigestMethod or SignatureMethod is null or empty, the signing methods leave the
        /// Reference or SignedInfo value untouched, so SignedXml uses its own default.
        /// </summary>
        public string SignatureMethod = null;

        /// <summary>
        /// When true, the whole certificate is embedded in X509Data; when false, only the subject
        /// name and issuer-serial are written. Verify requires exactly one X509Certificate element,
        /// so it rejects signatures that were made with this set to false.
        /// </summary>
        public bool IncludeCertPublicKey = true;

        /// <summary>
        /// Registers RSAPKCS1SHA256SignatureDescription under the SHA-256 signature URL so that
        /// SignedXml can resolve that URL when signing or checking.
        /// </summary>
        public void InitRsaSha256()
        {
            // The guard is per instance, so repeated calls on the same object register the
            // description only once.
            if (pRsaSha256Initialized) return;
            CryptoConfig.AddAlgorithm(
                typeof(telraTro.RSAPKCS1SHA256SignatureDescription),
                XmlDisgRSASHA256SignatureMethodUrl
            );
            pRsaSha256Initialized = true;
        }

        /// <summary>
        /// Rejects any configured URL other than the two SHA-1 and SHA-256 values for each setting.
        /// Null or empty values pass because they mean "use the SignedXml default". The comparison
        /// is an exact ordinal Equals, so a URL that differs in case or has surrounding spaces
        /// throws SignatureException.
        /// </summary>
        public void VerifySignMethods()
        {
            if (!string.IsNullOrEmpty(DigestMethod))
            {
                if (!DigestMethod.Equals(XmlDisgSHA1DigestMethodUrl) &&
                    !DigestMethod.Equals(XmlDisgSHA256DigestMethodUrl))
                    throw new SignatureException(string.Format("Digest method not supported: {0}", DigestMethod));
            }
            if (!string.IsNullOrEmpty(SignatureMethod))
            {
                if (!SignatureMethod.Equals(XmlDisgRSASHA1SignatureMethodUrl) &&
                    !SignatureMethod.Equals(XmlDisgRSASHA256SignatureMethodUrl))
                    throw new SignatureException(string.Format("Signature method not supported: {0}", SignatureMethod));
                // Selecting the SHA-256 signature URL here is what triggers registration, so the
                // check also prepares the algorithm for later signing.
                if (SignatureMethod.Equals(XmlDisgRSASHA256SignatureMethodUrl))
                    InitRsaSha256();
            }
        }

        /// <summary>
        /// Public wrapper that signs the whole document and discards the digest returned by
        /// SignEnvelopedReturningDigest.
        /// </summary>
        public void SignEnveloped(XmlDocument doc, X509Certificate2 cert)
        {
            SignEnvelopedReturningDigest(doc, cert);   
        }

        /// <summary>
        /// Builds one reference to the whole document with the enveloped transform, then delegates
        /// key info, signing and insertion to AppendCertAndSign. It returns the reference digest
        /// that ComputeSignature filled in.
        /// </summary>
        private byte[] SignEnvelopedReturningDigest(XmlDocument doc, X509Certificate2 cert)
        {
            SignedXml signedXml = new SignedXml(doc);

            // cert.PrivateKey must be present; a certificate without its private key cannot
            // produce the SignatureValue in ComputeSignature.
            signedXml.SigningKey = cert.PrivateKey;

            Reference reference = new Reference();

            //version 2015
            reference.Uri = ""; //this will then sing the whole document

            // Leaving DigestMethod unset keeps the SignedXml default digest for this reference.
            if (!string.IsNullOrEmpty(DigestMethod))
                reference.DigestMethod = DigestMethod;                 

            // Add an enveloped transformation to the reference.
            XmlDsigEnvelopedSignatureTransform env = new XmlDsigEnvelopedSignatureTransform();
            // The signature is appended inside the document it signs, so the enveloped transform
            // removes that Signature element before digesting; without it, the digest computed at
            // verification would cover the signature itself and never match.
            reference.AddTransform(env);

            // Add the reference to the SignedXml object.
            signedXml.AddReference(reference);

            AppendCertAndSign(doc, cert, signedXml);
            
            // DigestValue is populated only by ComputeSignature inside AppendCertAndSign, so
            // reading it before that call would give no digest.
            return reference.DigestValue;

        }

        /// <summary>
        /// Shared last step of the enveloped and detached paths. It attaches X509 key info, gives
        /// the signature a fresh Id, applies the optional SignatureMethod, computes the signature
        /// and imports the resulting element into doc. With no appendSig2Node the signature becomes
        /// the last child of the root element; otherwise it goes under the first element with that
        /// tag name, matched in the given namespace when one is supplied.
        /// </summary>
        private void AppendCertAndSign(XmlDocument doc, X509Certificate2 cert, SignedXml signedXml, string appendSig2Node = null, string appendSig2NodeNamespace = null)
        {
             // Add an RSAKeyValue KeyInfo (optional; helps recipient find key to validate).
            KeyInfo keyInfo = new KeyInfo();
            KeyInfoX509Data keyInfoX509;

            if (IncludeCertPublicKey)
                keyInfoX509 = new KeyInfoX509Data(cert); //vkljucimo zraven tudi kljuc, za timestamping
            else
            {
                keyInfoX509 = new KeyInfoX509Data();
            }
            

            // Subject name and issuer-serial are added in both branches, so even without the
            // embedded certificate a verifier can identify the signer. SerialNumber is the hex
            // string that X509Certificate2 exposes.
            keyInfoX509.AddSubjectName(cert.SubjectName.Name);
            keyInfoX509.AddIssuerSerial(cert.IssuerName.Name, cert.SerialNumber);

            keyInfo.AddClause(keyInfoX509);

            signedXml.KeyInfo = keyInfo;

            // The Id has the form "Signature-" followed by an upper-case GUID with dashes, so each
            // call produces a different Id.
            Guid newIdRef = Guid.NewGuid();
            // Create a signature ID to be used for referencing the signature.
            signedXml.Signature.Id = "Signature-" + newIdRef.ToString().ToUpper();

            // Compute the signature.
            if (!string.IsNullOrEmpty(SignatureMethod))
                signedXml.SignedInfo.SignatureMethod = SignatureMethod; 

            // References are resolved and digested here. In the detached path each "#id" must
            // match an element that SignedXml's Id lookup can find in doc, or this call throws.
            signedXml.ComputeSignature();

            // Append the element to the XML document.
            XmlElement xmlDigitalSignature = signedXml.GetXml();

            // The signature element is inserted only after ComputeSignature, so the digested
            // content never contains the new Signature element.
            if (string.IsNullOrEmpty(appendSig2Node))
                doc.DocumentElement.AppendChild(doc.ImportNode(xmlDigitalSignature, true));
            else
            {
                XmlNodeList nl = null;
                if(string.IsNullOrEmpty(appendSig2NodeNamespace))
                    nl = doc.GetElementsByTagName(appendSig2Node);
                else
                    nl = doc.GetElementsByTagName(appendSig2Node, appendSig2NodeNamespace);

                // A missing target node throws SignatureException after the signature has already
                // been computed; doc is left without the signature.
                if(nl.Count == 0)
                    throw new SignatureException(
                        string.Format("Node {0} not found in the document!", appendSig2Node));

                // When several elements share the tag name, only the first in document order
                // receives the signature.
                XmlNode nd = nl[0];
                nd.AppendChild(doc.ImportNode(xmlDigitalSignature, true));
            }
        }

        /// <summary>
        /// Public wrapper over SignDetachedReturningDigests that discards the per-reference
        /// digests.
        /// </summary>
        public void SignDetached(XmlDocument doc, X509Certificate2 cert, List<string> references, string appendSig2Node = null, string appendSig2NodeNamespace = null)
        {
            SignDetachedReturningDigests(doc, cert, references, appendSig2Node, appendSig2NodeNamespace);
        }
        
        /// <summary>
        /// Each entry in references is a bare Id value without '#'. It becomes a "#id" reference
        /// with no transforms, using DigestMethod when one is set. After signing, the method
        /// returns a map from each Id to the digest bytes that SignedXml computed, for example
        /// {"data1": digest of the element with Id="data1"}.
        /// </summary>
        public Dictionary<string, byte[]> SignDetachedReturningDigests(XmlDocument doc, X509Certificate2 cert, List<string> references, string appendSig2Node = null, string appendSig2NodeNamespace = null)
        {
            SignedXml signedXml = new SignedXml(doc);

            signedXml.SigningKey = cert.PrivateKey;

            Dictionary<string, Reference> refs = new Dictionary<string, Reference>();

            foreach (var r in references)
            {
                Reference reference = new Reference("#" + r);
                if (!string.IsNullOrEmpty(DigestMethod))
                    reference.DigestMethod = DigestMethod; 
                signedXml.AddReference(reference);      
                // Keying by Id lets the digests be read back after ComputeSignature. A duplicate
                // Id in references makes Dictionary.Add throw ArgumentException before any signing
                // takes place.
                refs.Add(r, reference);
            }

            AppendCertAndSign(doc, cert, signedXml, appendSig2Node, appendSig2NodeNamespace);
                
            Dictionary<string, byte[]> digests = new Dictionary<string, byte[]>();
            foreach (var r in refs.Keys)
            {
                Reference rdat;
                refs.TryGetValue(r, out rdat);
                // Keys come from refs itself, so TryGetValue always finds rdat here.
                digests.Add(r, rdat.DigestValue);
            }

            return digests;
        }

        /// <summary>
        /// Checks signatures in document order and returns the certificate of each checked
        /// signature in that order. With all set to false, only the last ds:Signature is checked. A
        /// document with no signatures returns an empty list without throwing. verifyCert adds a
        /// certificate check through CertificateStore, and onlineCRLVerification is passed through
        /// to that check.
        /// </summary>
        public List<X509Certificate2> Verify(XmlDocument doc, bool all, bool verifyCert, bool onlineCRLVerification)
        {
            List<X509Certificate2> certs = new List<X509Certificate2>();

            XmlNodeList signatures = doc.GetElementsByTagName("Signature", "http://www.w3.org/2000/09/xmldsig#");

            for (int i = 0; i < signatures.Count; i++)
            {
                if (!all)
                    if (i < signatures.Count - 1) continue; //ne preverjamo originalnega (ki ni zadnji) podpisa

                //metoda za pridobivanje samo enega podpisa v dokumentu
                XmlDocument sdoc = new XmlDocument();
                // Whitespace changes the canonical form, so the copy keeps it as loaded to
                // reproduce the digests that were signed.
                sdoc.PreserveWhitespace = true;
                // With no resolver, LoadXml does not fetch external DTDs or entities while
                // building the copy.
                sdoc.XmlResolver = null;
                // A fresh copy is taken for each signature because the loop below removes nodes
                // from it.
                sdoc.LoadXml(doc.InnerXml);
                XmlNodeList llsignatures = sdoc.GetElementsByTagName("Signature", "http://www.w3.org/2000/09/xmldsig#");

                // GetElementsByTagName returns a live list, so removing from the end keeps lower
                // indices valid. For example, with three signatures and i = 1, only index 2 is
                // removed and llsignatures[1] still refers to the signature under test.
                for (int j = llsignatures.Count - 1; j > i; j--) //ostranemo za nami, to so podpisani podpisi
                {
                    XmlNode parent = llsignatures[j].ParentNode;
                    parent.RemoveChild(llsignatures[j]);
                }

                XmlElement signature = (XmlElement)llsignatures[i];

                SignedXml verifyXml = new SignedXml(sdoc);

                verifyXml.LoadXml(signature);

                XmlNodeList certEl = signature.GetElementsByTagName("X509Certificate", "http://www.w3.org/2000/09/xmldsig#");
                // Exactly one embedded certificate is required; zero or several throw with the
                // 1-based signature position and the count found.
                if (certEl.Count != 1)
                    throw new SignatureException(string.Format(sigElementPubKeyError, i + 1, certEl.Count));

                // Load the certificate from the X509Certificate node.
                X509Certificate2 Cert = new X509Certificate2(Convert.FromBase64String(certEl[0].InnerText));

                // Timestamp signatures and signatures over an external file cannot be resolved by
                // SignedXml from this copy, so they take the manual path.
                if (IsTimestampSignature(signature) || IsDetachedFileSignature(signature))
                {
                    //casovni zig ali detached file, ki ga je potrebno preveriti rocno!
                    VerifyDetachedSiganture(sdoc, signature, Cert, i);
                }
                else
                {
                    try
                    {
                        // Passing true checks only the signature value and references against
                        // Cert; chain and revocation checks happen separately through
                        // CertificateStore.VerifyCert when verifyCert is set.
                        if (!verifyXml.CheckSignature(Cert, true))
                        {
                            throw new SignatureException(string.Format(sigSignatureNotValid, i + 1, CertificateStore.GetCertName(Cert)));
                        }
                    }
                    catch (SignatureException)
                    {
                        // A SignatureException passes through unchanged; any other failure, such
                        // as a reference SignedXml cannot resolve, is rewrapped with the signer
                        // name and the original message.
                        throw;
                    }
                    catch (Exception e)
                    {
                        throw new SignatureException(string.Format(sigSignatureNotValid, i + 1, CertificateStore.GetCertName(Cert)) +
                            " Napaka: " + e.Message);
                    }
                }

                if (verifyCert)
                {
                    // The loop index is passed as is, so CertificateStore receives the 0-based
                    // position.
                    CertificateStore.VerifyCert(i, Cert, onlineCRLVerification);                    
                }
                // A certificate is collected only after its signature, and its certificate check
                // when requested, have passed.
                certs.Add(Cert);

            }//verification loop

            return certs;
        }

        /// <summary>
        /// Returns true only when the signature subtree holds exactly one ds:Object and exactly one
        /// TimeStampInfo element in the timestamp-protocol namespace. The search covers all
        /// descendants, not only direct children.
        /// </summary>
        private bool IsTimestampSignature(XmlElement signature)
        {
            bool ret = false;
            XmlNodeList objectList = signature.GetElementsByTagName("Object", "http://www.w3.org/2000/09/xmldsig#");
            if (objectList != null)
                if (objectList.Count == 1)
                {
                    objectList = signature.GetElementsByTagName("TimeStampInfo", "http://www.entrust.com/schemas/timestamp-protocol-20020207");
                    if (objectList != null)
                        if (objectList.Count == 1)
                            ret = true;
                }
            return ret;
        }

        private bool IsDetachedFileSignature(XmlElement signature)
        {
            bool ret = false;
            XmlNodeList objectList = signature.GetElementsByTagName("Transform", "http://www.w3.org/2000/09/xmldsig#");
            if (objectList == null || objectList.Count == 0)
            {
                XmlNodeList refList = signature.GetElementsByTagName("Reference", "http://www.w3.org/2000/09/xmldsig#");
                if (refList != null)
                    if (refList.Count == 1)
                    {
                        XmlAttribute attr = refList[0].Attributes["URI"];
                        if (attr != null)
                        {
                            string refUri = attr.InnerText;
                            if (!string.IsNullOrEmpty(refUri))
                                if (refUri.Trim()[0] != '#' && !refUri.Trim().Contains("file://") && !refUri.Trim().Contains("http://")) //reference to file
                                    ret = true;
                        }
                    }
            }
            return ret;
        }

        /// <summary>
        /// Manual check used for timestamp and detached-file signatures. Each Reference must use
        /// the SHA-1 digest URL, and its referenced content is re-digested and compared to
        /// DigestValue. SignedInfo is then canonicalized, hashed with SHA-1 and checked against
        /// SignatureValue with the certificate's RSA public key. Errors report counter + 1 as the
        /// signature position.
        /// </summary>
        private void VerifyDetachedSiganture(XmlDocument doc, XmlNode signature, X509Certificate2 cert, int counter)
        {
            XmlNodeList signatureValue = ((XmlElement)signature).GetElementsByTagName("SignatureValue", "http://www.w3.org/2000/09/xmldsig#");
            if (signatureValue.Count != 1)
            {
                XmlNode prnt = signatureValue[0].ParentNode;
                for (int i = 1; i < signatureValue.Count; i++) //prvega ki je notri obdal smo naklonirali z node.Clone()
                    if (prnt == signatureValue[i].ParentNode) //surovo, vendar se zadosti za primer ko se SignatureValue tag pojavi dvakrat v Object in Signature
                        throw new SignatureException(string.Format(sigSignatureValueError, counter + 1, signatureValue.Count));
            }

            // In a ds:Signature, SignatureValue precedes any ds:Object, so the first match in
            // document order is the signature's own value.
            string signatureValueS = signatureValue[0].InnerText;
            XmlNodeList references = ((XmlElement)signature).GetElementsByTagName("Reference", "http://www.w3.org/2000/09/xmldsig#");

            for (int i = 0; i < references.Count; i++)
            {
                XmlAttribute attr = references[i].Attributes["URI"];
                // The URI text decides how content is found: '#' means an element in this
                // document, a relative name means a file in the current directory, and anything
                // else is rejected.
                string reference = attr.InnerText;

                XmlNodeList digestMethodList = ((XmlElement)references[i]).GetElementsByTagName("DigestMethod", "http://www.w3.org/2000/09/xmldsig#");
                if (digestMethodList.Count != 1)
                    throw new SignatureException(string.Format(sigDigestMethodError, counter + 1, digestMethodList.Count));
                attr = digestMethodList[0].Attributes["Algorithm"];
                string digestMethod = attr.InnerText;
                // Only the SHA-1 digest URL is accepted on this path, even when DigestMethod was
                // set to SHA-256 for signing.
                if (digestMethod != XmlDisgSHA1DigestMethodUrl)
                    throw new SignatureException(string.Format(sigHashMethodError, counter + 1, digestMethod));

                XmlNodeList digestValue = ((XmlElement)references[i]).GetElementsByTagName("DigestValue", "http://www.w3.org/2000/09/xmldsig#");
                if (digestValue.Count != 1)
                    throw new SignatureException(string.Format(sigDigestValueError, counter + 1, digestValue.Count));
                string digestValueS = digestValue[0].InnerText;

                //pridobimo sadrzaj reference
                string digestMethodHashb64 = "";
                // An empty URI, meaning the whole document, is not supported on the manual path
                // and throws.
                if (reference.Trim() == "")
                    throw new SignatureException(string.Format(sigReferenceNotSupported, counter + 1));
                else if (reference.Trim()[0] == '#') //reference na xml v dokumentu
                {
                    // Removes the leading '#' and trims, for example "#SigProp-AB12" becomes
                    // "SigProp-AB12"; only an attribute named exactly "Id" is matched by the
                    // search below.
                    string refForSearch = reference.Substring(1, reference.Length - 1).Trim();
                    XmlElement referenceNode = null;
                    GetElementByIdAttribute(doc.DocumentElement, ref referenceNode, refForSearch);
                    if (referenceNode == null)
                    {
                        throw new SignatureException(string.Format(sigReferenceNotFound, reference, counter + 1));
                    }
                    // The digest is taken over the element's canonical form, computed on a
                    // standalone copy of the element.
                    digestMethodHashb64 = CalcHash(digestMethod, referenceNode);
                }
                else if (!reference.Trim().Contains("file://") && !reference.Trim().Contains("http://"))
                //message/file transfered along with document!
                {
                    //load the "external" file from disk
                    string basedir = System.IO.Directory.GetCurrentDirectory();
                    // The reference is joined to the current directory and normalized. For
                    // example, with base "C:\work" and reference "..\x.xml" the result is
                    // "C:\x.xml", which IsInsideFolder rejects.
                    string filePath = Path.GetFullPath(basedir + "\\" + reference.Trim());
                    if (!IsInsideFolder(basedir, filePath))
                        throw new SignatureException(string.Format(sigReferenceNotSupported, counter + 1));
                    digestMethodHashb64 = CalcHash(digestMethod, filePath);
                }
                else //drupe reference nism prepoznal, hehe
                    throw new SignatureException(string.Format(sigReferenceNotSupported, counter + 1));


                // Digests are compared as exact Base64 strings.
                if (digestMethodHashb64 != digestValueS)
                    throw new SignatureException(string.Format(sigReferenceNotValid, reference, counter + 1));
            }

            //preverjanje vsebine
            XmlNodeList signedInfo = ((XmlElement)signature).GetElementsByTagName("SignedInfo", "http://www.w3.org/2000/09/xmldsig#");
            if (signedInfo.Count != 1)
                throw new SignatureException(string.Format(sigSignedInfoError, counter + 1, signedInfo.Count));

            // Uses inclusive C14N without comments on a standalone copy of SignedInfo, and hashes
            // the result with SHA-1 whatever SignatureMethod it names.
            XmlDsigC14NTransform signedInfoTransform = new XmlDsigC14NTransform();
            string signedInfoString = ((XmlElement)signedInfo[0]).OuterXml;
            XmlDocument signedInfoData = new XmlDocument();
            signedInfoData.PreserveWhitespace = true;
            signedInfoData.LoadXml(signedInfoString);
            signedInfoTransform.LoadInput(signedInfoData);

            HashAlgorithm hashAlg = new SHA1CryptoServiceProvider();
            var signedInfoHash = signedInfoTransform.GetDigestedOutput(hashAlg);

            // The public key is exported to XML and reloaded into an RSACryptoServiceProvider to
            // reach VerifyHash, which takes a hash plus an algorithm OID.
            string key = cert.PublicKey.Key.ToXmlString(false);
            RSACryptoServiceProvider publicKey = new RSACryptoServiceProvider();
            publicKey.FromXmlString(key);

            // VerifyHash checks a PKCS#1 v1.5 signature over the precomputed SHA-1 hash of
            // SignedInfo.
            bool signCheck =
                publicKey.VerifyHash(
                signedInfoHash, CryptoConfig.MapNameToOID("SHA1"), Convert.FromBase64String(signatureValueS)
                );

            if (!signCheck)
            {
                throw new SignatureException(string.Format(sigSignatureNotValid, counter + 1, CertificateStore.GetCertName(cert)));
            }
        }

        /// <summary>
        /// Returns true when fullPath lies under folder, compared case-insensitively. The trailing
        /// separator is added so that "C:\work" does not accept "C:\workshop\f.xml" but does accept
        /// "C:\work\f.xml".
        /// </summary>
        private static bool IsInsideFolder(string folder, string fullPath)
        {
            string baseFull = Path.GetFullPath(folder);
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseFull += Path.DirectorySeparatorChar;
            return fullPath.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Depth-first, document-order search for the first element whose attribute named exactly
        /// "Id" equals id. Non-element children become null through the as cast and are skipped.
        /// The result is returned through elementWithId, which stays null when nothing matches.
        /// </summary>
        private void GetElementByIdAttribute(XmlElement rootElem, ref XmlElement elementWithId, string id)
        {
            if (rootElem != null)
            {
                if (rootElem.Attributes["Id"] != null && rootElem.Attributes["Id"].Value == id)
                    elementWithId = rootElem;
                else
                {
                    for (int i = 0; i < rootElem.ChildNodes.Count; i++)
                    {
                        GetElementByIdAttribute(rootElem.ChildNodes[i] as XmlElement, ref elementWithId, id);
                        // Stops scanning siblings once a descendant matched, so the first match in
                        // document order wins.
                        if (elementWithId != null) return; //povratak iz rekurzije
                    }
                }
            }
        }

        //hash urls in d.sig is SHA1 is the only currently supported - anyway!
        public static string sigElementPubKeyError = "Javni del certifikata v {0}. podpisu je naveden {1} krat!";
        /// <summary>
        /// These public static message formats are filled by the verification code, with {0} as the
        /// 1-based signature position and {1} as a count, a method URL, a reference or a signer
        /// name from CertificateStore.GetCertName.
        /// </summary>
        public static string sigSignatureNotValid = "Podpis pod zap. število {0} ni veljaven! (Podpisnik: {1})";

        public static string sigSignatureValueError = "SignatureValue element je v {0}. podpisu naveden {1} krat!";

        public static string sigDigestMethodError = "DigestMethod element je v {0}. podpisu naveden {1} krat!";
        public static string sigHashMethodError = "Napačna zgoščevalna metoda v {0}. podpisu! (Metoda: {1}";
        public static string sigDigestValueError = "DigestValue element je v {0}. podpisu naveden {1} krat!";
        public static string sigReferenceNotSupported = "Tip reference v {0}. podpisu ni podprt!";
        public static string sigReferenceNotFound = "Reference {0} v {1}. podpisu ni mogoče najti znotraj dokumenta!";
        public static string sigReferenceNotValid = "Referenca {0} v {1}. podpisu je bila spremenjena. Podpis ni veljaven!";

        public static string sigSignedInfoError = "SignedInfo element je v {0}. podpisu naveden {1} krat!";

        /// <summary>
        /// Copies the element into its own document, keeping whitespace, and digests that
        /// document's canonical form.
        /// </summary>
        private string CalcHash(string methodUrl, XmlElement node)
        {
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.LoadXml(node.OuterXml);

            return CalcHash(methodUrl, doc);
        }
        /// <summary>
        /// Only the SHA-1 digest URL is accepted; any other URL throws NotSupportedException. The
        /// document is canonicalized with inclusive C14N without comments, hashed, and returned as
        /// Base64.
        /// </summary>
        private string CalcHash(string methodUrl, XmlDocument doc)
        {
            HashAlgorithm hashAlg;
            if (methodUrl == XmlDisgSHA1DigestMethodUrl)
                hashAlg = new SHA1CryptoServiceProvider();
            else
                throw new NotSupportedException();

            XmlDsigC14NTransform xmlTransform = new XmlDsigC14NTransform();
            xmlTransform.LoadInput(doc);
            var digestedOutput = xmlTransform.GetDigestedOutput(hashAlg);

            return Convert.ToBase64String(digestedOutput);
        }
        /// <summary>
        /// Hashes raw bytes with SHA-1 and returns Base64; any other method URL throws
        /// NotSupportedException.
        /// </summary>
        public string CalcHash(string methodUrl, byte[] file)
        {
            HashAlgorithm hashAlg;
            if (methodUrl == XmlDisgSHA1DigestMethodUrl)
                hashAlg = new SHA1CryptoServiceProvider();
            else
                throw new NotSupportedException();

            byte[] digestedOutput = null;

            using (MemoryStream ms = new MemoryStream(file))
            {
                digestedOutput = hashAlg.ComputeHash(ms);
                ms.Close();
            }

            return Convert.ToBase64String(digestedOutput);
        }
        /// <summary>
        /// Hashes a file's bytes with SHA-1 and returns Base64. The file is opened read-only and
        /// closed in the finally block even if hashing throws.
        /// </summary>
        public string CalcHash(string methodUrl, string fileName)
        {
            HashAlgorithm hashAlg;
            if (methodUrl == XmlDisgSHA1DigestMethodUrl)
                hashAlg = new SHA1CryptoServiceProvider();
            else
                throw new NotSupportedException();

            FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);

            byte[] digestedOutput = null;
            try
            {
                digestedOutput = hashAlg.ComputeHash(fs);
            }
            finally
            {
                fs.Close();
            }

            return Convert.ToBase64String(digestedOutput);
        }

        /// <summary>
        /// Builds and serializes a QualifyingProperties block whose Target is "#" + sigId. It gets
        /// a new "SigProp-" + upper-case GUID Id, returned through propId. It records the local
        /// signing time, the certificate hash from GetCertHash with the SHA-1 digest URL, the
        /// issuer name and decimal serial, and an implied signature policy. The result is a UTF-8
        /// XmlDocument.
        /// </summary>
        private XmlDocument AddTimeStamp(X509Certificate2 cert, string sigId, out string propId)
        {
            ESlog.QualifyingProperties qProp = new ESlog.QualifyingProperties();
            qProp.Target = "#" + sigId;
            qProp.SignedProperties = new ESlog.QualifyingPropertiesSignedProperties();
            Guid newIdRef = Guid.NewGuid();
            qProp.SignedProperties.Id = "SigProp-" + newIdRef.ToString().ToUpper();
            propId = qProp.SignedProperties.Id; //vrnemo id find signed properties

            qProp.SignedProperties.SignedSignatureProperties = new ESlog.QualifyingPropertiesSignedPropertiesSignedSignatureProperties();
            qProp.SignedProperties.SignedSignatureProperties.SigningTime = DateTime.Now;

            qProp.SignedProperties.SignedSignatureProperties.SigningCertificate = new ESlog.QualifyingPropertiesSignedPropertiesSignedSignaturePropertiesSigningCertificate();
            qProp.SignedProperties.SignedSignatureProperties.SigningCertificate.Cert = new ESlog.QualifyingPropertiesSignedPropertiesSignedSignaturePropertiesSigningCertificateCert();
            qProp.SignedProperties.SignedSignatureProperties.SigningCertificate.Cert.CertDigest = new ESlog.QualifyingPropertiesSignedPropertiesSignedSignaturePropertiesSigningCertificateCertCertDigest();
            qProp.SignedProperties.SignedSignatureProperties.SigningCertificate.Cert.CertDigest.DigestMethod = new ESlog.DigestMethodType();
            qProp.SignedProperties.SignedSignatureProperties.SigningCertificate.Cert.CertDigest.DigestMethod.Algorithm = XmlDisgSHA1DigestMethodUrl;
            qProp.SignedProperties.SignedSignatureProperties.SigningCertificate.Cert.CertDigest.DigestValue = cert.GetCertHash();
            qProp.SignedProperties.SignedSignatureProperties.SigningCertificate.Cert.IssuerSerial = new ESlog.X509IssuerSerialType();
            qProp.SignedProperties.SignedSignatureProperties.SigningCertificate.Cert.IssuerSerial.X509IssuerName = cert.Issuer;
            
            try
            {
                // Converts the hex serial to decimal; for example "0A1F" parses as 10 * 256 + 31 =
                // 2591. A string that is not valid hex is rethrown as ApplicationException that
                // names the serial.
                qProp.SignedProperties.SignedSignatureProperties.SigningCertificate.Cert.IssuerSerial.X509SerialNumber = System.Numerics.BigInteger.Parse(cert.SerialNumber, System.Globalization.NumberStyles.AllowHexSpecifier).ToString();
            }
            catch (Exception)
            {
                throw new ApplicationException(string.Format("Napaka pri podpisu e-sloga: Ne morem pretvortiti serijske številke certifikata {0} iz HEX v desetiški način!", cert.SerialNumber));
            }

            qProp.SignedProperties.SignedSignatureProperties.SignaturePolicyIdentifier = new ESlog.QualifyingPropertiesSignedPropertiesSignedSignaturePropertiesSignaturePolicyIdentifier();
            qProp.SignedProperties.SignedSignatureProperties.SignaturePolicyIdentifier.Item = new ESlog.QualifyingPropertiesSignedPropertiesSignedSignaturePropertiesSignaturePolicyIdentifierSignaturePolicyImplied();

            XmlSerializer ser = new XmlSerializer(typeof(ESlog.QualifyingProperties));
            MemoryStream ms = new MemoryStream();
            XmlTextWriter xtw = new XmlTextWriter(ms, Encoding.UTF8);
            ser.Serialize(xtw, qProp);

            XmlDocument serDoc = new XmlDocument();
            serDoc.PreserveWhitespace = true;
            // The stream is rewound so Load reads the serialized XML from its start.
            ms.Position = 0;
            serDoc.Load(ms);

            return serDoc;
        }

        //XAdES-BES standard signature
        public XmlDocument SignXADES(XmlDocument doc, NameValueCollection nodesWithRefs, X509Certificate2 cert, string append2Node)
        {
            if (cert == null) throw new ArgumentNullException("certificate");
            // Builds the signature with the full certificate in KeyInfo and a fresh Id. It first
            // appends QualifyingProperties to the root so SignedXml can resolve the
            // SignedProperties Id when it computes digests. References are added for each
            // nodesWithRefs entry and for SignedProperties, then the signature is computed. The
            // signature element is imported into doc and doc itself is returned.
            SignedXml signedXml = new SignedXml(doc);

            signedXml.KeyInfo = new KeyInfo();
            signedXml.KeyInfo.AddClause(new KeyInfoX509Data(cert));

            signedXml.SigningKey = cert.PrivateKey;

            Guid newIdRef = Guid.NewGuid();
            // Create a signature ID to be used for referencing the signature.
            signedXml.Signature.Id = "Signature-" + newIdRef.ToString().ToUpper();

            string propId;

            XmlDocument qpDoc = AddTimeStamp(cert, signedXml.Signature.Id, out propId);

            // Removes the XML declaration written by the serializer, leaving the
            // QualifyingProperties element as ChildNodes[0].
            qpDoc.RemoveChild(qpDoc.ChildNodes[0]);

            XmlElement qpEl = (XmlElement)qpDoc.ChildNodes[0];
            doc.DocumentElement.AppendChild(doc.ImportNode(qpEl, true));
            
            Reference reference = null;
            for (int i = 0; i < nodesWithRefs.Count; i++)
            {
                // Each entry pairs a tag name (key) with the Id value (value) to give the first
                // element with that tag.
                string nodeName = nodesWithRefs.GetKey(i);
                string nodeId = nodesWithRefs.Get(i);
                XmlNodeList nodes = doc.GetElementsByTagName(nodeName);
                if (nodes == null || nodes.Count == 0)
                    throw new ApplicationException(string.Format("Ne najdem ustreznega vozlišča <{0}>!", nodeName));
                bool idAttrExist = false;
                // If the element already has an Id with a different value, appending a new "Id"
                // attribute replaces it, because the attribute collection allows only one
                // attribute per name.
                foreach (XmlAttribute at in nodes[0].Attributes)
                    if (at.Name.Equals("Id") && !string.IsNullOrEmpty(at.Value) && at.Value.Equals(nodeId))
                        idAttrExist = true;
                if (!idAttrExist)
                {
                    XmlAttribute idAttr = doc.CreateAttribute("Id");
                    idAttr.Value = nodeId;
                    nodes[0].Attributes.Append(idAttr);
                }

                reference = new Reference("#" + nodeId);
                if (!string.IsNullOrEmpty(DigestMethod))
                    reference.DigestMethod = DigestMethod;

                // Add the reference to the SignedXml object.
                signedXml.Signature.SignedInfo.AddReference(reference);
            }
            
            // This reference covers the SignedProperties element appended to the root above, which
            // is why that element had to be in doc before ComputeSignature.
            reference = new Reference("#" + propId);

            reference.Type = "http://uri.etsi.org/01903/v1.1.1#SignedProperties";
            
            if (!string.IsNullOrEmpty(DigestMethod))
                reference.DigestMethod = DigestMethod;

            // Add the reference to the SignedXml object.
            signedXml.Signature.SignedInfo.AddReference(reference);

            if (!string.IsNullOrEmpty(SignatureMethod))
                signedXml.SignedInfo.SignatureMethod = SignatureMethod; 

            // At this point QualifyingProperties is still a child of the root element, which is
            // where SignedXml resolves its Id.
            signedXml.ComputeSignature();


            XmlElement xmlDigitalSignature = signedXml.GetXml();

            XmlNode objNode = doc.CreateNode("element",
                "Object", "http://www.w3.org/2000/09/xmldsig#");

            XmlNodeList qualPropEl = doc.GetElementsByTagName("QualifyingProperties",
                "http://uri.etsi.org/01903/v1.1.1#");

            XmlNode qualPropNode = null;
            // The matching QualifyingProperties is picked by its Target equal to "#" + the
            // signature Id, so blocks from other signatures in the document are skipped.
            foreach (XmlNode n in qualPropEl)
                if (n.Attributes.GetNamedItem("Target").Value
                    == "#" + signedXml.Signature.Id)
                {
                    qualPropNode = n;
                    break;
                }

            if (qualPropNode == null) throw new ApplicationException("Napaka na XAdes: Ne najdem ustreznega vozlišča QualifyingProperties!");

            // AppendChild moves the found node out of the root element into objNode, since both
            // belong to doc.
            objNode.AppendChild(qualPropNode);

            xmlDigitalSignature.AppendChild(objNode);

            // Append the element to the XML document.
            if (string.IsNullOrEmpty(append2Node))
                doc.DocumentElement.AppendChild(doc.ImportNode(xmlDigitalSignature, true));
            else
            {
                // Indexing an empty result yields null, which the next check turns into a
                // SignatureException.
                XmlNode nd = doc.GetElementsByTagName(append2Node)[0];
                if (nd == null)
                    throw new SignatureException(string.Format("Node {0} not found in the document!", append2Node));
                nd.AppendChild(doc.ImportNode(xmlDigitalSignature, true));
            }

            // The document passed in is modified in place and returned as the same instance.
            return doc;

        }
    }
}
