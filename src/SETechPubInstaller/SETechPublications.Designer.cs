namespace SETechPubInstaller
{
    partial class SETechPublications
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SETechPublications));
            this.btnInstall = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.rtxtEULA = new System.Windows.Forms.RichTextBox();
            this.chkLicenseAgreement = new System.Windows.Forms.CheckBox();
            this.btnBrowseLicenseFile = new System.Windows.Forms.Button();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.txtLicenseFile = new System.Windows.Forms.TextBox();
            this.lblLicenseFile = new System.Windows.Forms.Label();
            this.txtInstallLocation = new System.Windows.Forms.TextBox();
            this.lblInstallLocation = new System.Windows.Forms.Label();
            this.dlgFolderBrowse = new System.Windows.Forms.FolderBrowserDialog();
            this.dlgLicenseFile = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnInstall
            // 
            this.btnInstall.Enabled = false;
            this.btnInstall.Location = new System.Drawing.Point(246, 596);
            this.btnInstall.Margin = new System.Windows.Forms.Padding(2);
            this.btnInstall.Name = "btnInstall";
            this.btnInstall.Size = new System.Drawing.Size(100, 30);
            this.btnInstall.TabIndex = 8;
            this.btnInstall.Text = "Installing...";
            this.btnInstall.UseVisualStyleBackColor = true;
            this.btnInstall.Click += new System.EventHandler(this.btnInstall_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = TechPublication.Solid_Edge_Tech_Pubs_Installation_Graphic;
            this.pictureBox1.Location = new System.Drawing.Point(26, 26);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(527, 101);
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            // 
            // rtxtEULA
            // 
            this.rtxtEULA.Location = new System.Drawing.Point(27, 148);
            this.rtxtEULA.Margin = new System.Windows.Forms.Padding(2);
            this.rtxtEULA.Name = "rtxtEULA";
            this.rtxtEULA.Size = new System.Drawing.Size(527, 185);
            this.rtxtEULA.TabIndex = 10;
            this.rtxtEULA.Text = "";
            // 
            // chkLicenseAgreement
            // 
            this.chkLicenseAgreement.AutoSize = true;
            this.chkLicenseAgreement.Location = new System.Drawing.Point(27, 352);
            this.chkLicenseAgreement.Margin = new System.Windows.Forms.Padding(2);
            this.chkLicenseAgreement.Name = "chkLicenseAgreement";
            this.chkLicenseAgreement.Size = new System.Drawing.Size(80, 17);
            this.chkLicenseAgreement.TabIndex = 1;
            this.chkLicenseAgreement.Text = "checkBox1";
            this.chkLicenseAgreement.UseVisualStyleBackColor = true;
            this.chkLicenseAgreement.CheckedChanged += new System.EventHandler(this.chkLicenseAgreement_CheckedChanged);
            // 
            // btnBrowseLicenseFile
            // 
            this.btnBrowseLicenseFile.Location = new System.Drawing.Point(453, 541);
            this.btnBrowseLicenseFile.Margin = new System.Windows.Forms.Padding(2);
            this.btnBrowseLicenseFile.Name = "btnBrowseLicenseFile";
            this.btnBrowseLicenseFile.Size = new System.Drawing.Size(100, 30);
            this.btnBrowseLicenseFile.TabIndex = 7;
            this.btnBrowseLicenseFile.Text = "Bro&wse";
            this.btnBrowseLicenseFile.UseVisualStyleBackColor = true;
            this.btnBrowseLicenseFile.Click += new System.EventHandler(this.btnBrowseLicenseFile_Click);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(453, 451);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(2);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(100, 30);
            this.btnBrowse.TabIndex = 4;
            this.btnBrowse.Text = "&Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtLicenseFile
            // 
            this.txtLicenseFile.Location = new System.Drawing.Point(26, 511);
            this.txtLicenseFile.Margin = new System.Windows.Forms.Padding(2);
            this.txtLicenseFile.Name = "txtLicenseFile";
            this.txtLicenseFile.Size = new System.Drawing.Size(527, 20);
            this.txtLicenseFile.TabIndex = 6;
            this.txtLicenseFile.TextChanged += new System.EventHandler(this.txtLicenseFile_TextChanged);
            this.txtLicenseFile.Leave += new System.EventHandler(this.txtLicenseFile_Leave);
            // 
            // lblLicenseFile
            // 
            this.lblLicenseFile.AutoSize = true;
            this.lblLicenseFile.BackColor = System.Drawing.Color.Transparent;
            this.lblLicenseFile.Location = new System.Drawing.Point(26, 487);
            this.lblLicenseFile.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblLicenseFile.Name = "lblLicenseFile";
            this.lblLicenseFile.Size = new System.Drawing.Size(35, 13);
            this.lblLicenseFile.TabIndex = 5;
            this.lblLicenseFile.Text = "label4";
            // 
            // txtInstallLocation
            // 
            this.txtInstallLocation.Location = new System.Drawing.Point(26, 421);
            this.txtInstallLocation.Margin = new System.Windows.Forms.Padding(2);
            this.txtInstallLocation.Name = "txtInstallLocation";
            this.txtInstallLocation.Size = new System.Drawing.Size(527, 20);
            this.txtInstallLocation.TabIndex = 3;
            this.txtInstallLocation.TextChanged += new System.EventHandler(this.txtInstallLocation_TextChanged);
            this.txtInstallLocation.Leave += new System.EventHandler(this.txtInstallLocation_Leave);
            // 
            // lblInstallLocation
            // 
            this.lblInstallLocation.AutoSize = true;
            this.lblInstallLocation.BackColor = System.Drawing.Color.Transparent;
            this.lblInstallLocation.Location = new System.Drawing.Point(26, 399);
            this.lblInstallLocation.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblInstallLocation.Name = "lblInstallLocation";
            this.lblInstallLocation.Size = new System.Drawing.Size(35, 13);
            this.lblInstallLocation.TabIndex = 2;
            this.lblInstallLocation.Text = "label4";
            // 
            // dlgLicenseFile
            // 
            this.dlgLicenseFile.Title = "Select License File";
            // 
            // SETechPublications
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(581, 649);
            this.Controls.Add(this.chkLicenseAgreement);
            this.Controls.Add(this.btnBrowseLicenseFile);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtLicenseFile);
            this.Controls.Add(this.lblLicenseFile);
            this.Controls.Add(this.txtInstallLocation);
            this.Controls.Add(this.lblInstallLocation);
            this.Controls.Add(this.rtxtEULA);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnInstall);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.Name = "SETechPublications";
            this.Text = "Solid Edge Technical Publications";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SETechPublications_FormClosing);
            this.Load += new System.EventHandler(this.SETechPublications_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnInstall;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.RichTextBox rtxtEULA;
        private System.Windows.Forms.CheckBox chkLicenseAgreement;
        private System.Windows.Forms.Button btnBrowseLicenseFile;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.TextBox txtLicenseFile;
        private System.Windows.Forms.Label lblLicenseFile;
        private System.Windows.Forms.TextBox txtInstallLocation;
        private System.Windows.Forms.Label lblInstallLocation;
        private System.Windows.Forms.FolderBrowserDialog dlgFolderBrowse;
        private System.Windows.Forms.OpenFileDialog dlgLicenseFile;
    }
}
