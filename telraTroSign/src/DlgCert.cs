/*
 * Builds a modal dialog that shows one row per entry in Certs, with subject, issuer, serial and
 * expiry date. When the dialog closes through OK, SelectedCert holds the chosen row's Certificate.
 * GetCertList builds that list from the current user's "My" store, keeping only certificates that
 * have a private key. A caller must fill Certs and set ChangeCert before the dialog is shown,
 * because both are read only in OnLoad.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace telraTro
{
    /// <summary>
    /// Lets the user pick one of Certs; OK is enabled only while a row is selected.
    /// </summary>
    public class DlgCert : Form
    {
        /// <summary>
        /// The only effect of NewCert in this dialog is a different window title, set in OnLoad.
        /// </summary>
        public enum ChangeCertOption
        {
            None,
            NewCert
        }

        private ListView listCerts = new ListView();
        private Controls.Button buttonOk = new Controls.Button();
        private Controls.Button buttonCancel = new Controls.Button();

        public List<Certificate> Certs { get; set; }
        public ChangeCertOption ChangeCert { get; set; }
        /// <summary>
        /// Set only by the OK handler. It stays null if the dialog is cancelled or closed.
        /// </summary>
        public Certificate SelectedCert { get; private set; }

        public DlgCert()
        {
            Certs = new List<Certificate>();
            Text = "Select the certificate for signing";
            ClientSize = new Size(700, 300);
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            listCerts.View = View.Details;
            listCerts.FullRowSelect = true;
            listCerts.MultiSelect = false;
            listCerts.HideSelection = false;
            listCerts.Location = new Point(8, 8);
            listCerts.Size = new Size(684, 250);
            listCerts.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            listCerts.Columns.Add("Subject", 250);
            listCerts.Columns.Add("Issuer", 200);
            listCerts.Columns.Add("Serial", 140);
            listCerts.Columns.Add("Valid to", 90);
            // OK is enabled only while exactly one row is selected. That is the row the OK handler
            // reads.
            listCerts.SelectedIndexChanged += (sender, e) => buttonOk.Enabled = listCerts.SelectedItems.Count == 1;
            // Double-clicking a row accepts it only while OK is enabled.
            listCerts.DoubleClick += (sender, e) => { if (buttonOk.Enabled) buttonOk.PerformClick(); };

            buttonOk.Text = "OK";
            buttonOk.Enabled = false;
            buttonOk.Location = new Point(536, 266);
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOk.Click += (sender, e) =>
            {
                // The Tag holds the Certificate stored when the row was created in OnLoad.
                SelectedCert = (Certificate)listCerts.SelectedItems[0].Tag;
                DialogResult = DialogResult.OK;
            };

            buttonCancel.Text = "Cancel";
            // Cancel closes the dialog through its DialogResult alone, with no handler, so
            // SelectedCert is not changed.
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(617, 266);
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            Controls.Add(listCerts);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
            // Enter and Escape act as OK and Cancel.
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
        }

        protected override void OnLoad(EventArgs e)
        {
            if (ChangeCert == ChangeCertOption.NewCert)
                Text = "Select the NEW certificate for the certificate change request";

            // Rows are built once, at load. Changes made to Certs after the dialog shows do not
            // appear in the list.
            foreach (Certificate cert in Certs)
            {
                // The expiry date is formatted in the current culture's short date pattern.
                ListViewItem item = new ListViewItem(new string[] { cert.Subject, cert.Issuer, cert.Serial, cert.ValidTo.ToShortDateString() });
                item.Tag = cert;
                listCerts.Items.Add(item);
            }
            // The base call runs last, so Load handlers already see the filled list.
            base.OnLoad(e);
        }

        /// <summary>
        /// The certificates with a private key in the current user's "My" store.
        /// </summary>
        public static List<Certificate> GetCertList()
        {
            List<Certificate> certs = new List<Certificate>();
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                foreach (X509Certificate2 x509 in store.Certificates)
                {
                    // Certificates without a private key are left out, so every listed entry has
                    // one.
                    if (!x509.HasPrivateKey) continue;

                    Certificate cert = new Certificate();
                    cert.Subject = x509.Subject;
                    cert.Serial = x509.SerialNumber;
                    cert.Issuer = x509.Issuer;
                    cert.ValidTo = x509.NotAfter;
                    // OrigCert keeps the store's certificate object itself, alongside the copied
                    // text fields.
                    cert.OrigCert = x509;
                    certs.Add(cert);
                }
            }
            finally
            {
                // The store is closed even if enumerating it throws.
                store.Close();
            }
            return certs;
        }
    }
}
