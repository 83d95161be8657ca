// Stand-in for the PDF signing library the program uses, which cannot be had here: only the
// members SignForm calls. Pages are rendered by Debian's pdftoppm (poppler-utils), and the PDF is
// signed through the iTextSharp.LGPLv2.Core package.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Org.BouncyCastle.Security;

namespace mdSigPdf
{
    public class PdfSignature
    {
        /// <summary>Throws when the renderer (pdftoppm) is not installed.</summary>
        public void Init()
        {
            Run("-v");
        }

        /// <summary>One PNG per page, in page order.</summary>
        public List<byte[]> RenderToPng(byte[] pdf)
        {
            string dir = Path.Combine(Path.GetTempPath(), "mdSigPdf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string input = Path.Combine(dir, "document.pdf");
                File.WriteAllBytes(input, pdf);
                Run("-png \"" + input + "\" \"" + Path.Combine(dir, "page") + "\"");

                string[] pages = Directory.GetFiles(dir, "page-*.png");
                Array.Sort(pages, StringComparer.Ordinal);
                List<byte[]> result = new List<byte[]>();
                foreach (string page in pages)
                    result.Add(File.ReadAllBytes(page));
                return result;
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// Signs the PDF with the certificate's private key. rect is "llx, lly, urx, ury" of the
        /// signature's field on page 1; "0, 0, 0, 0" gives an invisible signature.
        /// </summary>
        public byte[] Sign(byte[] pdf, X509Certificate2 cert, string rect)
        {
            string[] parts = rect.Split(',');
            float[] r = new float[4];
            for (int i = 0; i < 4; i++)
                r[i] = float.Parse(parts[i].Trim(), CultureInfo.InvariantCulture);

            PdfReader reader = new PdfReader(pdf);
            using (MemoryStream ms = new MemoryStream())
            {
                PdfStamper stamper = PdfStamper.CreateSignature(reader, ms, '\0');
                PdfSignatureAppearance appearance = stamper.SignatureAppearance;
                appearance.SetCrypto(DotNetUtilities.GetKeyPair(cert.PrivateKey).Private,
                    new[] { DotNetUtilities.FromX509Certificate(cert) }, null, PdfSignatureAppearance.WincerSigned);
                if (r[0] != 0 || r[1] != 0 || r[2] != 0 || r[3] != 0)
                    appearance.SetVisibleSignature(new Rectangle(r[0], r[1], r[2], r[3]), 1, null);
                stamper.Close();
                return ms.ToArray();
            }
        }

        private static void Run(string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo("pdftoppm", arguments);
            info.UseShellExecute = false;
            info.RedirectStandardError = true;
            using (Process process = Process.Start(info))
            {
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new InvalidOperationException("pdftoppm: " + error);
            }
        }
    }
}
