namespace telraTro
{
    partial class SignForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignForm));
            this.panelBorder = new System.Windows.Forms.Panel();
            this.ButtonPanel = new System.Windows.Forms.Panel();
            this.lblPrvPages = new System.Windows.Forms.Label();
            this.btnPrvLast = new telraTro.Controls.Button();
            this.btnPrvNext = new telraTro.Controls.Button();
            this.btnPrvPrevious = new telraTro.Controls.Button();
            this.btnPrvFirst = new telraTro.Controls.Button();
            this.buttonSign = new telraTro.Controls.Button();
            this.buttonCancel = new telraTro.Controls.Button();
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.browserMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panelBorder.SuspendLayout();
            this.ButtonPanel.SuspendLayout();
            this.browserMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBorder
            // 
            this.panelBorder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelBorder.Controls.Add(this.ButtonPanel);
            this.panelBorder.Controls.Add(this.webBrowser);
            this.panelBorder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBorder.Location = new System.Drawing.Point(0, 0);
            this.panelBorder.Name = "panelBorder";
            this.panelBorder.Size = new System.Drawing.Size(934, 711);
            this.panelBorder.TabIndex = 0;
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.Controls.Add(this.lblPrvPages);
            this.ButtonPanel.Controls.Add(this.btnPrvLast);
            this.ButtonPanel.Controls.Add(this.btnPrvNext);
            this.ButtonPanel.Controls.Add(this.btnPrvPrevious);
            this.ButtonPanel.Controls.Add(this.btnPrvFirst);
            this.ButtonPanel.Controls.Add(this.buttonSign);
            this.ButtonPanel.Controls.Add(this.buttonCancel);
            this.ButtonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ButtonPanel.Location = new System.Drawing.Point(0, 666);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(932, 43);
            this.ButtonPanel.TabIndex = 4;
            // 
            // lblPrvPages
            // 
            this.lblPrvPages.Location = new System.Drawing.Point(83, 14);
            this.lblPrvPages.Name = "lblPrvPages";
            this.lblPrvPages.Size = new System.Drawing.Size(48, 13);
            this.lblPrvPages.TabIndex = 6;
            this.lblPrvPages.Text = "999/999";
            this.lblPrvPages.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnPrvLast
            // 
            this.btnPrvLast.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrvLast.Location = new System.Drawing.Point(173, 9);
            this.btnPrvLast.Name = "btnPrvLast";
            this.btnPrvLast.Size = new System.Drawing.Size(30, 23);
            this.btnPrvLast.TabIndex = 5;
            this.btnPrvLast.TabStop = false;
            this.btnPrvLast.Text = ">>";
            this.btnPrvLast.UseVisualStyleBackColor = true;
            this.btnPrvLast.Click += new System.EventHandler(this.btnPrvLast_Click);
            // 
            // btnPrvNext
            // 
            this.btnPrvNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrvNext.Location = new System.Drawing.Point(137, 9);
            this.btnPrvNext.Name = "btnPrvNext";
            this.btnPrvNext.Size = new System.Drawing.Size(30, 23);
            this.btnPrvNext.TabIndex = 4;
            this.btnPrvNext.TabStop = false;
            this.btnPrvNext.Text = ">";
            this.btnPrvNext.UseVisualStyleBackColor = true;
            this.btnPrvNext.Click += new System.EventHandler(this.btnPrvNext_Click);
            // 
            // btnPrvPrevious
            // 
            this.btnPrvPrevious.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrvPrevious.Location = new System.Drawing.Point(47, 9);
            this.btnPrvPrevious.Name = "btnPrvPrevious";
            this.btnPrvPrevious.Size = new System.Drawing.Size(30, 23);
            this.btnPrvPrevious.TabIndex = 3;
            this.btnPrvPrevious.TabStop = false;
            this.btnPrvPrevious.Text = "<";
            this.btnPrvPrevious.UseVisualStyleBackColor = true;
            this.btnPrvPrevious.Click += new System.EventHandler(this.btnPrvPrevious_Click);
            // 
            // btnPrvFirst
            // 
            this.btnPrvFirst.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrvFirst.Location = new System.Drawing.Point(11, 9);
            this.btnPrvFirst.Name = "btnPrvFirst";
            this.btnPrvFirst.Size = new System.Drawing.Size(30, 23);
            this.btnPrvFirst.TabIndex = 2;
            this.btnPrvFirst.TabStop = false;
            this.btnPrvFirst.Text = "<<";
            this.btnPrvFirst.UseVisualStyleBackColor = true;
            this.btnPrvFirst.Click += new System.EventHandler(this.btnPrvFirst_Click);
            // 
            // buttonSign
            // 
            this.buttonSign.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSign.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonSign.Location = new System.Drawing.Point(765, 9);
            this.buttonSign.Name = "buttonSign";
            this.buttonSign.Size = new System.Drawing.Size(75, 23);
            this.buttonSign.TabIndex = 0;
            this.buttonSign.Text = "Sign";
            this.buttonSign.UseVisualStyleBackColor = true;
            this.buttonSign.Click += new System.EventHandler(this.buttonSign_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCancel.Location = new System.Drawing.Point(846, 9);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // webBrowser
            // 
            this.webBrowser.AllowNavigation = false;
            this.webBrowser.AllowWebBrowserDrop = false;
            this.webBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.webBrowser.ContextMenuStrip = this.browserMenu;
            this.webBrowser.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser.Location = new System.Drawing.Point(0, 0);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.ScriptErrorsSuppressed = true;
            this.webBrowser.Size = new System.Drawing.Size(932, 666);
            this.webBrowser.TabIndex = 3;
            this.webBrowser.TabStop = false;
            this.webBrowser.WebBrowserShortcutsEnabled = false;
            // 
            // browserMenu
            // 
            this.browserMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.printToolStripMenuItem});
            this.browserMenu.Name = "browserMenu";
            this.browserMenu.Size = new System.Drawing.Size(100, 26);
            // 
            // printToolStripMenuItem
            // 
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            this.printToolStripMenuItem.Size = new System.Drawing.Size(99, 22);
            this.printToolStripMenuItem.Text = "Print";
            this.printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
            // 
            // SignForm
            // 
            this.AcceptButton = this.buttonSign;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(934, 711);
            this.Controls.Add(this.panelBorder);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "SignForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Document signature";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SignForm_FormClosed);
            this.Load += new System.EventHandler(this.SignForm_Load);
            this.Shown += new System.EventHandler(this.SignForm_Shown);
            this.panelBorder.ResumeLayout(false);
            this.ButtonPanel.ResumeLayout(false);
            this.browserMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Controls.Button buttonSign;
        private Controls.Button buttonCancel;
        private System.Windows.Forms.Panel panelBorder;
        private System.Windows.Forms.WebBrowser webBrowser;
        private System.Windows.Forms.Panel ButtonPanel;
        private Controls.Button btnPrvLast;
        private Controls.Button btnPrvNext;
        private Controls.Button btnPrvPrevious;
        private Controls.Button btnPrvFirst;
        private System.Windows.Forms.Label lblPrvPages;
        private System.Windows.Forms.ContextMenuStrip browserMenu;
        private System.Windows.Forms.ToolStripMenuItem printToolStripMenuItem;
    }
}
