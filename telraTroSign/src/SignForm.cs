/*
 * Shows a signing request to the user, signs the requested document with a chosen certificate and
 * posts the signed result back. On Load, ProcessFile reads the envelope file, checks the
 * envelope's XML signature against a fixed certificate serial and thumbprint (or asks the user
 * when it is unsigned), decrypts the content if needed and deserializes it into pSignReq. The
 * document is then downloaded over HTTPS and shown either as transformed XML or as PNG page images
 * of a PDF. buttonSign_Click signs doc or pdfDoc, and UploadData posts the result to the request's
 * upload URL. pSignReq and pSessionCert are shared by every later step, and the envelope file is
 * deleted when the form closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Globalization;
using System.Reflection;
using System.IO;
using System.Xml;
using evvaLin.Schemas.SignReq;
using evvaLin.Schemas.Envelope;
using System.Xml.Serialization;
using System.Xml.Xsl;
using System.Net;
using evvaLin;
using mdSigPdf;

namespace telraTro
{
    public partial class SignForm : Form
    {
        /// <summary>
        /// Classifies the server reply to an upload: OK for an empty body, Info for a "0=" prefix,
        /// Error for a "1=" prefix.
        /// </summary>
        enum ReturnStatus
        {
            OK,
            Info,
            Error
        }

        /// <summary>
        /// Set in SignForm_Load from the request; it decides whether doc or pdfDoc is filled, shown
        /// and signed.
        /// </summary>
        enum SignDocType
        {
            XML,
            PDF
        }

        #region Private members
        /// <summary>
        /// Highest request Version accepted; ProcessFile rejects a request with a higher Version,
        /// and the value is shown in the title as "(pv.6)".
        /// </summary>
        int ProtocolVersion = 6;
        /// <summary>
        /// Compared with the request's MinWinVer, which counts as 1 when absent; MinWinVer 2 or
        /// lower passes, 3 is rejected.
        /// </summary>
        int MinVer = 2;
        /// <summary>
        /// 1-based number of the PDF page on screen; 0 means no page yet, so the first
        /// ShowPdfPage(1) is not skipped by its idx != PdfCurrPage test.
        /// </summary>
        int PdfCurrPage = 0;
        /// <summary>
        /// Filled on Load for XML requests, possibly edited by PrepareCertChangeReqXmlForSign, then
        /// signed in place and saved for upload.
        /// </summary>
        XmlDocument doc = null;
        byte[] pdfDoc = null;
        /// <summary>
        /// Envelope path; read once by ProcessFile and deleted in SignForm_FormClosed.
        /// </summary>
        string FileName = null;
        /// <summary>
        /// Polled by the splash thread; setting it to false ends that thread's loop and closes the
        /// splash.
        /// </summary>
        bool pSplashShown = true;
        /// <summary>
        /// Either "EN" or "SI"; selects the language of buttons and most messages.
        /// </summary>
        string pLanguage = "EN";
        SignDocType DocType = SignDocType.XML;
        SplashForm pSplashScreen;
        /// <summary>
        /// One PNG per PDF page; index 0 holds page 1.
        /// </summary>
        List<byte[]> PdfRenderList = new List<byte[]>();
        evvaLin.Schemas.SignReq.Document pSignReq = new evvaLin.Schemas.SignReq.Document();
        /// <summary>
        /// Certificate found by the serial and issuer named in an encrypted envelope; used to
        /// decrypt, as client certificate when UseCertInEnvelope4Access is set, and as signing
        /// certificate with UseCertInEnvelope. It stays null when the envelope names no certificate
        /// or is not encrypted.
        /// </summary>
        X509Certificate2 pSessionCert = null;
        #endregion


        #region Public members
        /// <summary>
        /// Only stores the path; all file and network work waits for Load. TopMost makes the form
        /// open above other windows until SignForm_Shown clears it.
        /// </summary>
        public SignForm(string fileName)
        {
            InitializeComponent();
            FileName = fileName;

            pSplashScreen = new SplashForm();
            TopMost = true;
        }
        #endregion


        #region Private methods
        /// <summary>
        /// Runs on the background thread started in Load, pumping messages until pSplashShown turns
        /// false and then hiding, closing and disposing the splash.
        /// </summary>
        private void ShowSplashScreen()
        {
            pSplashScreen.Show();

            while (pSplashShown)
            {
                Application.DoEvents();
            }

            pSplashScreen.Hide();
            pSplashScreen.Close();
            pSplashScreen.Dispose();
        }
        #endregion


        #region Event handlers
        /// <summary>
        /// Order matters: ProcessFile must fill pSignReq before the URL checks, and pSessionCert
        /// must be set before DownloadData may use it as client certificate. Any exception shows
        /// its message and exits the application.
        /// </summary>
        private void SignForm_Load(object sender, EventArgs e)
        {
            ShowPreviewButtons(false);

            // The culture name is uppercased, so "sl-SI" matches; only this culture switches the
            // form to "SI".
            if (CultureInfo.CurrentCulture.Name.ToUpper().Equals("SL-SI"))
            {
                pLanguage = "SI";
                buttonCancel.Text = "Prekliči";
                buttonSign.Text = "Podpiši";
            }


            // Stops HTTP requests from sending an Expect: 100-continue header, so uploads send
            // their body without waiting for an interim reply.
            System.Net.ServicePointManager.Expect100Continue = false;

            pSplashShown = true;
            Thread t = new Thread(new ThreadStart(ShowSplashScreen));
            t.IsBackground = true;
            t.Start();

            this.Text = this.Text + " - ver. " + Application.ProductVersion + String.Format(" (pv.{0})", ProtocolVersion);

            Cursor oldCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try
            {

                ProcessFile(FileName);

                // A request without a Signature section can only be viewed, not signed.
                if (pSignReq.Signature == null) buttonSign.Visible = false;

                // Only requests with exactly one file are accepted; zero or several files abort
                // loading.
                if (pSignReq.Files2Sign.Files.Length != 1)
                {
                    throw new NotSupportedException("Trenutno množični podpis ni podprt");
                }

                string InvalidScheme = @"Digital Signature without SSL protocol is not supported!";
                if (pLanguage.Equals("SI"))
                {
                    InvalidScheme = @"Podpis je možen samo na straneh, ki so varovane z SSL protokolom!";
                }

                if (pSignReq.Files2Sign.Files[0].DownloadURL.Length <= 8 || (!pSignReq.Files2Sign.Files[0].DownloadURL.Substring(0, 8).ToUpper().Equals(@"HTTPS://"))) throw new NotSupportedException(InvalidScheme);
                if (pSignReq.Files2Sign.Files[0].UploadURL.Length <= 8 || (!pSignReq.Files2Sign.Files[0].UploadURL.Substring(0, 8).ToUpper().Equals(@"HTTPS://"))) throw new NotSupportedException(InvalidScheme);


                // DocumentType is honoured only when its Specified flag is set; otherwise the
                // document is treated as XML.
                if (pSignReq.Files2Sign.DocumentTypeSpecified && pSignReq.Files2Sign.DocumentType == DocumentFiles2SignDocumentType.PDF)
                {
                    DocType = SignDocType.PDF;
                }

#region HTML
                if (DocType == SignDocType.XML)
                {
                    doc = new XmlDocument();
                    // Whitespace is kept as downloaded because it is part of the signed content; a
                    // null resolver stops external resources being fetched while loading.
                    doc.PreserveWhitespace = true;
                    doc.XmlResolver = null;
                    // A Cookie header is sent only when the request carries a Cookie element.
                    using (MemoryStream ms = new MemoryStream(DownloadData(pSignReq.Files2Sign.Files[0].DownloadURL, pSignReq.Files2Sign.UseCertInEnvelope4Access, pSignReq.Cookie != null)))
                    {
                        doc.Load(ms);
                    }

                    // For a certificate change request the new certificate's data is written into
                    // doc before it is displayed, so the user sees and signs the changed values.
                    if (pSignReq.CertificateChangeRequest != null) PrepareCertChangeReqXmlForSign(doc);

                    webBrowser.DocumentText = GetTransformedXml();
                }
#endregion

#region PDF
                else
                {
                    using (MemoryStream ms = new MemoryStream(DownloadData(pSignReq.Files2Sign.Files[0].DownloadURL, pSignReq.Files2Sign.UseCertInEnvelope4Access, pSignReq.Cookie != null)))
                    {
                        pdfDoc = ms.ToArray();
                    }

                    PdfSignature pdfSigner = new PdfSignature();
                    
                    // An Init failure is reported with a localized message; the original exception
                    // is dropped.
                    try
                    {
                        pdfSigner.Init();
                    }
                    catch
                    {
                        string msg = ConstsEn.sInvalidVerForPDFSigning;
                        if (pLanguage.Equals("SI")) msg = ConstsSi.sInvalidVerForPDFSigning;
                        throw new ApplicationException(msg);
                    }

                    // Pages are rendered once; preview buttons appear only when at least one page
                    // was rendered.
                    PdfRenderList = pdfSigner.RenderToPng(pdfDoc);

                    if (PdfRenderList.Count > 0)
                    {
                        ShowPreviewButtons(true);
                        ShowPdfPage(1);
                    }
                }
#endregion
                
                // The flag and cursor are reset here, in the catch and in finally, so the splash
                // closes on every path.
                pSplashShown = false;
                this.Cursor = oldCursor;
            }
            catch (Exception ex)
            {
                pSplashShown = false;
                this.Cursor = oldCursor;
                System.Windows.Forms.MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                Application.Exit();
            }
            finally
            {
                pSplashShown = false;
                this.Cursor = oldCursor;
            }
        }

        /// <summary>
        /// Asks the user for the new certificate and writes its data into doc at the nodes the
        /// request names. Serial and issuer nodes are required; name, subject, validity dates and
        /// key are written only when named. Each named node must occur exactly once, as GetNode
        /// enforces. A cancelled dialog aborts loading.
        /// </summary>
        private void PrepareCertChangeReqXmlForSign(XmlDocument doc)
        {
            X509Certificate2 newCert = GetCertFromDlg(DlgCert.ChangeCertOption.NewCert);
            if (newCert == null) throw new ApplicationException("Operation canceled!");

            string ns = pSignReq.CertificateChangeRequest.Namespace;
            XmlNode node;

            if (string.IsNullOrEmpty(pSignReq.CertificateChangeRequest.SerialStrNode)) throw new ApplicationException(string.Format("CertificateChangeRequest: Node {0} is not specified inside request!", "SerialStrNode"));
            node = GetNode(ns, pSignReq.CertificateChangeRequest.SerialStrNode);
            node.InnerText = newCert.SerialNumber;


            if (string.IsNullOrEmpty(pSignReq.CertificateChangeRequest.IssuerStrNode)) throw new ApplicationException(string.Format("CertificateChangeRequest: Node {0} is not specified inside request!", "IssuerStrNode"));
            node = GetNode(ns, pSignReq.CertificateChangeRequest.IssuerStrNode);
            node.InnerText = newCert.Issuer;

            
            if (!string.IsNullOrEmpty(pSignReq.CertificateChangeRequest.NameStrNode))
            {
                node = GetNode(ns, pSignReq.CertificateChangeRequest.NameStrNode);
                node.InnerText = newCert.GetNameInfo(X509NameType.SimpleName, false);
            }


            if (!string.IsNullOrEmpty(pSignReq.CertificateChangeRequest.SubjectStrNode))
            {
                node = GetNode(ns, pSignReq.CertificateChangeRequest.SubjectStrNode);
                node.InnerText = newCert.Subject;
            }


            if (!string.IsNullOrEmpty(pSignReq.CertificateChangeRequest.ValidFromDateNode))
            {
                node = GetNode(ns, pSignReq.CertificateChangeRequest.ValidFromDateNode);
                // GetEffectiveDateString gives a local-time string in the current culture, which
                // DateTime.Parse reads back in that culture; only the year-month-day part is
                // written.
                node.InnerText = XmlConvert.ToString(DateTime.Parse(newCert.GetEffectiveDateString()), "yyyy-MM-dd");
            }


            if (!string.IsNullOrEmpty(pSignReq.CertificateChangeRequest.ValidToDateNode))
            {
                node = GetNode(ns, pSignReq.CertificateChangeRequest.ValidToDateNode);
                node.InnerText = XmlConvert.ToString(DateTime.Parse(newCert.GetExpirationDateString()), "yyyy-MM-dd");
            }


            if (!string.IsNullOrEmpty(pSignReq.CertificateChangeRequest.PublicKeyBase64StrNode))
            {
                node = GetNode(ns, pSignReq.CertificateChangeRequest.PublicKeyBase64StrNode);
                // RawData is the whole encoded certificate, not just its public key, written as
                // base64.
                node.InnerText = Convert.ToBase64String(newCert.RawData);
            }

        }

        /// <summary>
        /// Searches the form's doc field rather than a passed document, using the namespace
        /// overload only when ns is given; no match or several matches throw.
        /// </summary>
        private XmlNode GetNode(string ns, string nodeName)
        {
            XmlNodeList lst;
            if (string.IsNullOrEmpty(ns))
                lst = doc.GetElementsByTagName(nodeName);
            else
                lst = doc.GetElementsByTagName(nodeName, ns);

            if (lst.Count != 1) throw new ApplicationException(string.Format("CertificateChangeRequest: Node {0} should be specified exactly once!", nodeName));
            return lst[0];
        }

        /// <summary>
        /// DTDs are ignored and no resolver is set, so deserializing cannot pull in external
        /// content; the stream is read from its current position.
        /// </summary>
        private object Deserialize(Stream str, Type type)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(type);
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(str, settings))
            {
                return xmlSerializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Loads the envelope, checks who signed it, obtains the clear request bytes and
        /// deserializes them into pSignReq, then rejects requests needing a newer component. An
        /// empty or null fileName throws at once.
        /// </summary>
        private void ProcessFile(string fileName)
        {
            if (!string.IsNullOrEmpty(fileName))
            {
                byte[] clearBytes = null;
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.PreserveWhitespace = true;
                xmlDoc.XmlResolver = null;
                evvaLin.Schemas.Envelope.Document envReq;

                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    // The same stream is read twice: first into xmlDoc for signature checking,
                    // then rewound so the deserializer does not start at end of stream.
                    xmlDoc.Load(fs);
                    fs.Position = 0;
                    envReq = Deserialize(fs, typeof(evvaLin.Schemas.Envelope.Document)) as evvaLin.Schemas.Envelope.Document;
                }


                Signature sig = new Signature();
                // The returned list holds the certificates of the envelope's signers; an empty
                // list is handled as an unsigned request.
                List<X509Certificate2> ReqDocAuthor = sig.Verify(xmlDoc, true, false, false);

                string msg1 = @"Zahteva za podpis prihaja iz nedovoljenega vira. Postopek prekinjen!";
                if (!pLanguage.Equals("SI")) msg1 = @"Request for digital signature has been received from untrusted sourrce. Operation aborted!";
                // With no signer the user decides; answering No aborts with msg1.
                if (ReqDocAuthor.Count <= 0)
                {
                    string msg2 = @"Vira zahteve za podpis ni mogoče ustrezno preveriti. Zahteva je lahko prišla iz NEDOVOLJENEGA vira. To lahko predstavlja varnostni problem. Želite vseeno nadaljevati?";
                    if (!pLanguage.Equals("SI")) msg2 = @"The request for signature has been received from anonymous source and is not signed. This could be a security problem. Do you want to continue?";
                    if (MessageBox.Show(msg2, @"Opozorilo", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                    {
                        throw new ApplicationException(msg1);
                    }
                }
                else
                {
                    // Only the first signer certificate is checked; its serial is compared
                    // uppercased and its thumbprint lowercased, and both must equal the fixed
                    // values.
                    if (!ReqDocAuthor[0].SerialNumber.ToUpper().Equals(@"00917879469F873A78") ||
                        !ReqDocAuthor[0].Thumbprint.ToLower().Equals(@"98f6d98adc076f403656593f619eabcbad2e1776"))
                    {
                        throw new ApplicationException(msg1);
                    }
                }


                // With serial and issuer present, the key of the matching CurrentUser certificate
                // decrypts the content, with the oaep flag true unless Method is M2. Otherwise the
                // overload without a certificate is used and pSessionCert stays null.
                if (envReq.Encrypted)
                {
                    Crypto crypto = new Crypto();

                    if ((envReq.Certificate != null) && (!string.IsNullOrEmpty(envReq.Certificate.Serial)) && (!string.IsNullOrEmpty(envReq.Certificate.Issuer)))
                    {
                        bool oaep = true;
                        if ((envReq.Certificate.MethodSpecified) && (envReq.Certificate.Method == DocumentCertificateMethod.M2))
                        {
                            oaep = false;
                        }

                        pSessionCert = CertificateStore.GetCertBySerialAndIssuer(envReq.Certificate.Serial, envReq.Certificate.Issuer, StoreLocation.CurrentUser, false);
                        clearBytes = crypto.Decrypt(pSessionCert, envReq.Content, oaep);
                    }
                    else
                    {
                        clearBytes = crypto.Decrypt(envReq.Content);
                    }

                }
                else
                    clearBytes = envReq.Content;

                // The clear bytes are themselves XML and become the request that drives the rest
                // of the form.
                using (MemoryStream ms2 = new MemoryStream(clearBytes))
                {
                    pSignReq = Deserialize(ms2, typeof(evvaLin.Schemas.SignReq.Document)) as evvaLin.Schemas.SignReq.Document;
                }

                if (pSignReq.Version > ProtocolVersion) throw new ApplicationException(@"Potrebna je nadgradnja komponente. Postopek nadgradnje je opisan v navodilih za namestitev podpisne komponente.");
                int min = 1;
                if (pSignReq.MinWinVerSpecified) min = pSignReq.MinWinVer;
                if (min > MinVer) throw new ApplicationException(@"Potrebna je nadgradnja komponente. Postopek nadgradnje je opisan v navodilih za namestitev podpisne komponente.");
            }
            else
            {
                throw new ApplicationException(@"Missing FileName argument");
            }
        }

        /// <summary>
        /// Decrypts with the certificate matching serial and issuer, oaep set to true. It returns
        /// null instead of throwing when the lookup raises SignatureException, no certificate is
        /// found or decryption fails.
        /// </summary>
        public byte[] DecryptHalcom(string serial, string issuer, byte[] content)
        {
            byte[] retVal = null;

            Crypto crypto = new Crypto();

            X509Certificate2 cert = null;
            try
            {
                cert = CertificateStore.GetCertBySerialAndIssuer(serial, issuer, StoreLocation.CurrentUser, false);
            }
            catch (SignatureException)
            {

            }
            if (cert != null)
            {
                try
                {
                    retVal = crypto.Decrypt(cert, content, true);
                }
                catch
                {
                }
            }

            return retVal;
        }

        /// <summary>
        /// Produces the HTML the browser shows. A generic visualization URL wins and its download
        /// is returned as UTF-8 text. Otherwise the href of an xml-stylesheet instruction is
        /// downloaded as XSLT and applied to doc. Each failure shows a message and falls back to
        /// the raw XML, which is also returned when transformation is disabled or no stylesheet
        /// href exists.
        /// </summary>
        private string GetTransformedXml()
        {
            if (pSignReq.Transform.Enable)
            {
                if (!string.IsNullOrEmpty(pSignReq.Transform.UseGenericVisualizationFromURL))
                {
                    try
                    {
                        // The client certificate is used only when the flag is both specified and
                        // true; no cookie is sent for this download.
                        byte[] bytes = DownloadData(pSignReq.Transform.UseGenericVisualizationFromURL, (pSignReq.Transform.UseCertInEnvelope4AccessSpecified) && (pSignReq.Transform.UseCertInEnvelope4Access), false);
                        return System.Text.Encoding.UTF8.GetString(bytes);
                    }
                    catch (Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show(this, string.Format("Error showing generic visualization from URL {0}: {1}", pSignReq.Transform.UseGenericVisualizationFromURL, ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return doc.OuterXml;
                    }
                }
                else
                {
                    XmlProcessingInstruction pi = doc.SelectSingleNode("//processing-instruction(\"xml-stylesheet\")") as XmlProcessingInstruction;
                    if (pi != null)
                    {
                        // An instruction value such as type="text/xsl" href="view.xsl" is wrapped
                        // as <pi type="text/xsl" href="view.xsl"/> and parsed as an element, so
                        // href can be read as an attribute.
                        var p = (XmlElement)doc.ReadNode(XmlReader.Create(new StringReader("<pi " + pi.Value + "/>")));
                        var href = p.GetAttribute("href");
                        if (!string.IsNullOrEmpty(href))
                        {
                            XslCompiledTransform xslt = new XslCompiledTransform();
                            StringWriter sw = new StringWriter();

                            try
                            {
                                bool useCert = false;
                                if (pSignReq.Transform.UseCertInEnvelope4AccessSpecified) useCert = pSignReq.Transform.UseCertInEnvelope4Access;
                                using (MemoryStream ms = new MemoryStream(DownloadData(href, useCert, false)))
                                {
                                    using (XmlReader xr = XmlReader.Create(ms)) { xslt.Load(xr); }
                                }
                            }
                            catch
                            {
                                System.Windows.Forms.MessageBox.Show(this, string.Format("Error downloading transformation schema from URL: {0}", href), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return doc.OuterXml;
                            }

                            try
                            {
                                // The input is doc after any certificate change edits, so the view
                                // matches what will be signed.
                                xslt.Transform(doc.CreateNavigator(), null, sw);
                                return sw.ToString();
                            }
                            catch (Exception ex)
                            {
                                System.Windows.Forms.MessageBox.Show(this, string.Format("Error XSLT transforamtion: {0}", ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return doc.OuterXml;
                            }
                        }
                    }
                }
            }
            return doc.OuterXml;
        }

        /// <summary>
        /// Downloads bytes, decoding them as UTF-8 only to check for a leading "&lt;error&gt;" tag;
        /// a body "&lt;error&gt;Expired&lt;/error&gt;" throws with message "Expired". A 401 reply
        /// becomes a session-expired message, and other errors propagate.
        /// </summary>
        private byte[] DownloadData(string address, bool useCert, bool useCookie)
        {
            byte[] res = null;

            SecureWebClient client = new SecureWebClient();

            if (useCert)
                client.Certificate = pSessionCert;

            // Name is read without a null check on Cookie, so callers pass true only when
            // pSignReq.Cookie exists, as Load does.
            if (useCookie)
            {
                if (!string.IsNullOrEmpty(pSignReq.Cookie.Name) && !string.IsNullOrEmpty(pSignReq.Cookie.Value))
                    client.Headers.Add(HttpRequestHeader.Cookie, String.Format("{0}={1}", pSignReq.Cookie.Name, pSignReq.Cookie.Value));
            }

            try
            {
                res = client.DownloadData(address);

                string resStr = System.Text.Encoding.UTF8.GetString(res);
                if (resStr.StartsWith("<error>"))
                    throw new ApplicationException(resStr.Replace("<error>", String.Empty).Replace("</error>", String.Empty));
            }
            catch (WebException wex)
            {
                if (wex.Message.Contains("(401) Unauthorized"))
                    throw new ApplicationException("Seja za podpis je potekla.");
                else
                    throw;
            }
            catch
            {
                throw;
            }

            return res;
        }

        /// <summary>
        /// Posts the signed bytes as text/xml and reads the reply. An empty reply is silent;
        /// "0=Saved" shows an info box with "Saved"; "1=Failed" shows an error box with "Failed". A
        /// reply of two characters or fewer, or with another prefix, throws. An Error reply is only
        /// shown, not thrown.
        /// </summary>
        private void UploadData(string address, bool useCert, byte[] data)
        {
            SecureWebClient client = new SecureWebClient();

            if (useCert)
            {
                client.Certificate = pSessionCert;
            }

            // Unlike DownloadData this checks Cookie for null itself, so the cookie is added
            // whenever present.
            if (pSignReq.Cookie != null && !string.IsNullOrEmpty(pSignReq.Cookie.Name) && !string.IsNullOrEmpty(pSignReq.Cookie.Value))
                client.Headers.Add(HttpRequestHeader.Cookie, String.Format("{0}={1}", pSignReq.Cookie.Name, pSignReq.Cookie.Value));

            client.Headers.Add(HttpRequestHeader.ContentType, "text/xml");
            byte[] bres = client.UploadData(address, "POST", data);
            
            ReturnStatus retVal = ReturnStatus.OK;
            string retMessage = "";
            if (bres.Length > 0) 
            {
                retMessage = System.Text.Encoding.UTF8.GetString(bres);
                if (retMessage.Length > 2)
                {
                    if (retMessage.Substring(0, 2).Equals("0=")) retVal = ReturnStatus.Info;
                    else if (retMessage.Substring(0, 2).Equals("1=")) retVal = ReturnStatus.Error;
                    else throw new ApplicationException(string.Format("Returned error string not suppoerted: {0}", retMessage));
                    retMessage = retMessage.Substring(2);
                }
                else throw new ApplicationException(string.Format("Returned error string not suppoerted: {0}", retMessage));
            }

            if (retVal == ReturnStatus.Info)
            {
                System.Windows.Forms.MessageBox.Show(this, retMessage, "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (retVal == ReturnStatus.Error)
            {
                System.Windows.Forms.MessageBox.Show(this, retMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Warns about the old card for certificate changes, picks the signing certificate, signs
        /// doc or pdfDoc, and uploads. Errors are shown in message boxes and the form closes
        /// afterwards in every case; a cancelled certificate dialog closes it directly and returns.
        /// </summary>
        private void buttonSign_Click(object sender, EventArgs e)
        {
            buttonSign.Enabled = false;
            Cursor oldCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if ((pSignReq.CertificateChangeRequest != null) && (DocType == SignDocType.XML))
                {
                    string sMsg = "If OLD certificate is located on smart card/key, verify if appropirate smart card/key is connected!";
                    if (pLanguage.Equals("SI"))
                    {
                        sMsg = "Če se STARI certifikat nahaja na na pametni kartici/ključku, preverite ali je vstavljena stara kartica/ključek!";
                    }
                    System.Windows.Forms.MessageBox.Show(this, sMsg, "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                X509Certificate2 cert;
                // UseCertInEnvelope signs with the certificate that decrypted the envelope,
                // without asking the user.
                if (pSignReq.Signature.CertificateSearchOption == DocumentSignatureCertificateSearchOption.UseCertInEnvelope)
                {
                    cert = pSessionCert;
                }
                else
                {
                    cert = GetCertFromDlg(DlgCert.ChangeCertOption.None);
                    if (cert == null)
                    {
                        buttonCancel_Click(sender, e);
                        return;
                    }
                }

                byte[] signedDoc;

                if (DocType == SignDocType.XML)
                {
                    Signature sig = new Signature();

                    sig.DigestMethod = pSignReq.Signature.DigestMethod;
                    sig.SignatureMethod = pSignReq.Signature.SignatureMethod;
                    sig.IncludeCertPublicKey = true;
                    // IncludeCertPublicKey defaults to true and is overridden only when the
                    // request specifies it.
                    if (pSignReq.Signature.IncludeCertPublicKeySpecified) sig.IncludeCertPublicKey = pSignReq.Signature.IncludeCertPublicKey;
                    sig.VerifySignMethods();

                    if (pSignReq.Files2Sign.Files.Length != 1)
                    {
                        throw new NotSupportedException("Trenutno množični podpis ni podprt!");
                    }

                    sig.VerifySignMethods();

                    // Detached signing needs a DetachedSignature element and at least one
                    // non-empty Reference, and appends the signature to the named node. ESlogXAdES
                    // passes one property, "Racun" with value "data". Any other type signs
                    // enveloped.
                    if (pSignReq.Signature.SignatureType == DocumentSignatureSignatureType.Detached)
                    {
                        if (pSignReq.Signature.DetachedSignature == null)
                            throw new ApplicationException("DetachedSignature node must be specified for detached signature!");

                        string appendSignature2NodeName = pSignReq.Signature.DetachedSignature.AppendSignature2NodeName;
                        string appendSignature2NodeNamespace = pSignReq.Signature.DetachedSignature.AppendSignature2NodeNamespace;

                        if ((pSignReq.Signature.DetachedSignature.References == null) || (pSignReq.Signature.DetachedSignature.References.Length <= 0))
                            throw new ApplicationException("References node must be specified for detached signature!");

                        List<string> references = new List<string>();
                        for (int i = 0; i < pSignReq.Signature.DetachedSignature.References.Length; i++)
                        {
                            if ((pSignReq.Signature.DetachedSignature.References[i] == null) || (string.IsNullOrEmpty(pSignReq.Signature.DetachedSignature.References[i].Reference)))
                                throw new ApplicationException("References node must be specified for detached signature!");
                            references.Add(pSignReq.Signature.DetachedSignature.References[i].Reference);
                        }
                        sig.SignDetached(doc, cert, references, appendSignature2NodeName, appendSignature2NodeNamespace);
                    }
                    else if (pSignReq.Signature.SignatureType == DocumentSignatureSignatureType.ESlogXAdES)
                    {
                        NameValueCollection props=new NameValueCollection();
                        props.Add("Racun", "data");
                        sig.SignXADES(doc, props, cert, null);
                    }
                    else
                    {
                        sig.SignEnveloped(doc, cert);
                    }

                    using (MemoryStream ms = new MemoryStream())
                    {
                        // doc still has PreserveWhitespace set, so the saved bytes keep the
                        // whitespace that was signed.
                        doc.Save(ms);
                        signedDoc = ms.ToArray();
                    }
                }
                else
                {
                    PdfSignature pdfSigner = new PdfSignature();
                    
                    try
                    {
                        pdfSigner.Init();
                    }
                    catch
                    {
                        string msg = ConstsEn.sInvalidVerForPDFSigning;
                        if (pLanguage.Equals("SI")) msg = ConstsSi.sInvalidVerForPDFSigning;
                        throw new ApplicationException(msg);
                    }

                    signedDoc = pdfSigner.Sign(pdfDoc, cert, "0, 0, 0, 0");
                }
                // Upload errors get their own message box so the outer catch is not reached; the
                // form still closes below.
                try
                {
                    UploadData(pSignReq.Files2Sign.Files[0].UploadURL, pSignReq.Files2Sign.UseCertInEnvelope4Access, signedDoc);
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                pSplashShown = false;
                this.Cursor = oldCursor;
                buttonSign.Enabled = true;
            }

            // Reached after success and after any shown error, so a failed signing cannot be
            // retried in the same window.
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Shows the certificate list and returns the selected certificate, or null when the dialog
        /// ends with anything but OK.
        /// </summary>
        private X509Certificate2 GetCertFromDlg(DlgCert.ChangeCertOption changeCertOpt = DlgCert.ChangeCertOption.None)
        {
            X509Certificate2 retVal = null;
            
            DlgCert dlg = new DlgCert();

            dlg.Certs = DlgCert.GetCertList();
            dlg.ChangeCert = changeCertOpt;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                retVal = dlg.SelectedCert.OrigCert;
            }

            return retVal;
        }

        /// <summary>
        /// Deletes the envelope file whatever the outcome; delete errors are ignored.
        /// </summary>
        private void SignForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                File.Delete(FileName);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Always disables the four buttons; ShowPdfPage enables the ones that fit the current
        /// page.
        /// </summary>
        private void ShowPreviewButtons(bool show)
        {
            btnPrvFirst.Visible = show; btnPrvFirst.Enabled = false;
            btnPrvPrevious.Visible = show; btnPrvPrevious.Enabled = false;
            btnPrvNext.Visible = show; btnPrvNext.Enabled = false;
            btnPrvLast.Visible = show; btnPrvLast.Enabled = false;
            lblPrvPages.Visible = show;
        }

        /// <summary>
        /// Builds an HTML page holding the PNG as a base64 data URL, but only when idx is in range
        /// and differs from the current page. With 3 pages, page 1 disables First and Previous,
        /// page 3 disables Next and Last, and with 1 page all four stay disabled.
        /// </summary>
        private void ShowPdfPage(int idx)
        {
            string html = "";
            if ((idx >= 1) && (idx <= PdfRenderList.Count) && (idx != PdfCurrPage))
            {
                PdfCurrPage = idx;
                string iurl = Convert.ToBase64String(PdfRenderList[PdfCurrPage - 1]);

                html = "<html><body><img src=\"data:image/png;base64," + iurl + "\" /></body></html>";

                btnPrvFirst.Enabled = true;
                btnPrvPrevious.Enabled = true;
                btnPrvNext.Enabled = true;
                btnPrvLast.Enabled = true;

                if (PdfCurrPage <= 1)
                {
                    btnPrvFirst.Enabled = false;
                    btnPrvPrevious.Enabled = false;
                }

                if (PdfCurrPage >= PdfRenderList.Count)
                {
                    btnPrvNext.Enabled = false;
                    btnPrvLast.Enabled = false;
                }
            }

            // The label reads, for example, "2/5"; it starts at "0/n" only until the first page is
            // shown.
            lblPrvPages.Text = PdfCurrPage.ToString() + @"/" + PdfRenderList.Count.ToString();


            // Document is null until the browser has loaded something, so the first page uses
            // DocumentText and later pages rewrite the existing document in place.
            if (webBrowser.Document == null)
            {
                webBrowser.DocumentText = html;
            }
            else
            {
                webBrowser.Document.OpenNew(true);
                webBrowser.Document.Write(html);
            }
        }

        private void SignForm_Shown(object sender, EventArgs e)
        {
            // Clears the TopMost set in the constructor once the form has appeared, so it no
            // longer stays above other windows.
            TopMost = false;
        }

        private void btnPrvFirst_Click(object sender, EventArgs e)
        {
            ShowPdfPage(1);
        }

        private void btnPrvPrevious_Click(object sender, EventArgs e)
        {
            // At page 1 this asks for page 0, which ShowPdfPage's range check does not display.
            ShowPdfPage(PdfCurrPage - 1);
        }

        private void btnPrvNext_Click(object sender, EventArgs e)
        {
            ShowPdfPage(PdfCurrPage + 1);
        }

        private void btnPrvLast_Click(object sender, EventArgs e)
        {
            ShowPdfPage(PdfRenderList.Count);
        }

        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens a print preview of whatever the browser currently shows, either the
            // transformed XML or the current PDF page.
            webBrowser.ShowPrintPreviewDialog();
        }
        #endregion
    }
}
