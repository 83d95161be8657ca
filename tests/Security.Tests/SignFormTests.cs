using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using telraTro;
using Xunit;

namespace Security.Tests
{
    /// <summary>Runs the signing form under the display (xvfb-run) on an unsigned request.</summary>
    public class SignFormTests
    {
        static SignFormTests()
        {
            // The test server's certificate is self-signed: trust it, and only it.
            ServicePointManager.ServerCertificateValidationCallback = (s, cert, chain, errors) => cert.GetCertHashString() == TestCerts.Signer.Thumbprint;
        }

        static string Request(string downloadUrl, string signature)
        {
            string signReq = "<Document xmlns=\"http://www.lantatec.si/xsd/signature/2013/10/SignReq.xsd\"><Version>6</Version>"
                + "<Files2Sign><Files><DownloadURL>" + downloadUrl + "</DownloadURL><UploadURL>https://localhost/upload</UploadURL></Files>"
                + "<DocumentType>XML</DocumentType></Files2Sign><Transform><Enable>false</Enable></Transform>"
                + "<Signature>" + signature + "</Signature></Document>";
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "<Document xmlns=\"http://www.lantatec.si/xsd/signature/2013/10/Envelope.xsd\"><Encrypted>false</Encrypted><Content>"
                + Convert.ToBase64String(Encoding.UTF8.GetBytes(signReq)) + "</Content></Document>");
            return path;
        }

        // The top of a stack trace thrown inside a collection of Mono's Windows Forms.
        static readonly Regex HostRace = new Regex(@"^\s*at System\.Collections\.[^\n]*\n(\s*at System\.Collections\.[^\n]*\n)*\s*at System\.Windows\.Forms\.");
        // What those collections throw, as the form's own error box shows it when it catches one.
        static readonly string[] HostRaceMessages = { "Key cannot be null.\nParameter name: key", "Collection was modified; enumeration operation may not execute." };

        static bool SplashOpen()
        {
            try { return Application.OpenForms.OfType<SplashForm>().Any(); }
            catch (InvalidOperationException) { return true; } // changed while read
        }

        /// <summary>
        /// Starts the form on a request for downloadUrl as Program.Main does, answers each message
        /// box with its first button (Yes, OK), presses Sign once the form shows if sign is set,
        /// and returns the boxes shown as "caption: text".
        /// Fails if an exception escapes the form or the form does not close.
        /// Mono's Windows Forms shares its list of open forms and its hover timer between the
        /// form's thread and the splash screen's thread without a lock. A run that this race
        /// breaks (an exception thrown in one of those collections, escaped or shown in a box, or
        /// no unsigned-request warning first) is run again, up to five times.
        /// </summary>
        static List<string> Run(string downloadUrl, string signature = "<CertificateSearchOption>SelectFromDialog</CertificateSearchOption>", bool sign = false)
        {
            for (int attempt = 1; ; attempt++)
            {
                string request = Request(downloadUrl, signature);
                bool signPending = sign;
                List<string> boxes = new List<string>();
                Exception escaped = null;
                SignForm form = null;
                Thread ui = new Thread(() =>
                {
                    try
                    {
                        form = new SignForm(request);
                        Application.Run(form);
                    }
                    catch (Exception e) { escaped = e; }
                });
                MethodInvoker answer = () =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible);
                    if (box != null)
                    {
                        boxes.Add(box.Text + ": " + box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                        ((Button)box.Controls[0]).PerformClick();
                    }
                    else if (signPending && form.Visible)
                    {
                        signPending = false;
                        // An exception from a call through BeginInvoke would stay in its IAsyncResult.
                        try { ((Button)form.Controls.Find("buttonSign", true)[0]).PerformClick(); }
                        catch (Exception e) { escaped = e; Application.ExitThread(); }
                    }
                };
                ThreadExceptionEventHandler onError = (s, e) => { escaped = e.Exception; Application.ExitThread(); };
                ui.SetApartmentState(ApartmentState.STA);
                Application.ThreadException += onError;
                try
                {
                    ui.Start();
                    for (int i = 0; i < 300 && !ui.Join(200); i++)
                    {
                        try
                        {
                            if (form != null && form.IsHandleCreated) form.BeginInvoke(answer);
                        }
                        catch (InvalidOperationException) { }
                    }
                    Assert.False(ui.IsAlive, "the form did not close");
                    // The splash screen closes on a thread of its own: let it finish before the next run.
                    for (int i = 0; i < 50 && SplashOpen(); i++) Thread.Sleep(100);
                    Thread.Sleep(500);
                }
                finally
                {
                    Application.ThreadException -= onError;
                    File.Delete(request);
                }
                bool hostRace = (escaped != null && HostRace.IsMatch(escaped.StackTrace)) || !boxes.Any() || !boxes[0].StartsWith("Opozorilo: ")
                    || boxes.Any(b => HostRaceMessages.Any(m => b.EndsWith(": " + m)));
                if (hostRace && attempt < 5) continue;
                Assert.Null(escaped);
                return boxes;
            }
        }

        [Fact]
        public void RequestWithoutHttpsIsRefusedWithMessage()
        {
            List<string> boxes = Run("http://localhost/racun.xml");
            Assert.Equal(new[] { "Error: Digital Signature without SSL protocol is not supported!" }, boxes.Skip(1));
        }

        /// <summary>Answers each HTTPS request on localhost with response until the listener stops.</summary>
        static TcpListener Serve(string response)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Thread server = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = listener.AcceptTcpClient();
                        try
                        {
                            using (client)
                            using (SslStream ssl = new SslStream(client.GetStream()))
                            {
                                ssl.AuthenticateAsServer(TestCerts.Signer);
                                StreamReader reader = new StreamReader(ssl);
                                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                                byte[] answer = Encoding.ASCII.GetBytes(response);
                                ssl.Write(answer, 0, answer.Length);
                            }
                        }
                        catch (IOException) { } // a client that hung up
                    }
                }
                catch (SocketException) { } // the listener was stopped
            });
            server.IsBackground = true;
            server.Start();
            return listener;
        }

        static string DocumentUrl(TcpListener server)
        {
            return "https://localhost:" + ((IPEndPoint)server.LocalEndpoint).Port + "/racun.xml";
        }

        [Fact]
        public void ExpiredSessionOnDownloadIsReportedOnce()
        {
            TcpListener server = Serve("HTTP/1.1 401 Unauthorized\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
            try
            {
                List<string> boxes = Run(DocumentUrl(server));
                Assert.Equal(new[] { "Error: Seja za podpis je potekla." }, boxes.Skip(1));
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void SigningErrorIsReportedAndTheFormCloses()
        {
            TcpListener server = Serve("HTTP/1.1 200 OK\r\nContent-Length: 8\r\nConnection: close\r\n\r\n<Racun/>");
            try
            {
                List<string> boxes = Run(DocumentUrl(server), "<CertificateSearchOption>UseCertInEnvelope</CertificateSearchOption>"
                    + "<DigestMethod>http://www.w3.org/2001/04/xmlenc#sha512</DigestMethod>", true);
                Assert.Equal(new[] { "Error: Digest method not supported: http://www.w3.org/2001/04/xmlenc#sha512" }, boxes.Skip(1));
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
