/*
 * Runs the Technical Publications setup program silently and elevated, shows its progress, and
 * returns setup's exit code as this process's exit code. When the form is first shown, it builds
 * the setup path and its switches, then starts a BackgroundWorker that launches setup and waits
 * for it to exit. The UI thread pumps messages until the worker finishes, then sets a machine-wide
 * environment variable if the license file exists. The worker's completion handler stores the exit
 * code in installExitCode, which btnFinish_Click hands to the process on exit.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using Microsoft.Win32;
using System.Threading;
using System.Drawing;
using System.Security.Permissions;

namespace SETechPubInstaller
{
    public class InstallationProgress : System.Windows.Forms.Form
    {
        /// <summary>
        /// OR-ed into the window class style in CreateParams to disable the title-bar close button,
        /// so the enabled Finish button is the way to leave the form.
        /// </summary>
        const int CP_NOCLOSE_BUTTON = 0x200;

        /// <summary>
        /// Windows Installer's code for a failed install, reported when setup did not run.
        /// </summary>
        const int ERROR_INSTALL_FAILURE = 1603;

        /// <summary>
        /// Exit code that Finish reports: setup's own, or ERROR_INSTALL_FAILURE when it did not run.
        /// </summary>
        private int installExitCode = ERROR_INSTALL_FAILURE;

        #region Windows Controls
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ProgressBar prgTechPub;
        private System.Windows.Forms.Button btnFinish;
        private System.Windows.Forms.Label lblProgressbar;

        #endregion

        #region Windows Form Constructors

        public InstallationProgress()
        {
            this.InitializeComponent();
        }
        #endregion


        #region Methods
        private void InstallationProgress_Load(object sender, EventArgs e)
        {
            InstallerWrapperTools.SEInstallerWrapperConstants.SE_ACTIVE_FORM = 2;
            this.Text = TechPublication.STR_APP_TITLE;
            btnFinish.Text = TechPublication.STR_INSTALLATION_IN_PROGRESS;
            lblProgressbar.Text = TechPublication.STR_TECH_PUB_PROGRESS_LABEL;
            // Finish stays disabled until InstallationProgress_Shown has run setup, or has found
            // it missing.
            btnFinish.Enabled = false;
        }

        private void InstallationProgress_Shown(object sender, EventArgs e)
        {
            // Stays empty when setup is missing; it is only filled inside the File.Exists branch.
            string techPubInstallFolder = "";
            btnFinish.Enabled = false;

            // Marquee style animates without values, since setup reports no progress while it
            // runs.
            prgTechPub.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            SETechPublicationsLogger.WriteLogEntry("Tech Publication Installation start");
            //do the product installation
            string productMediaFolder = InstallerWrapperTools.SEInstallerWrapperConstants.SE_INST_WRAP_EXEC_FOLDER;

            // Adds a separator only when missing: "D:\Media" and "D:\Media\" both become
            // "D:\Media\TechPublication\".
            if (!productMediaFolder.EndsWith("\\"))
            {
                productMediaFolder += "\\";
            }
            productMediaFolder += "TechPublication\\";

            SETechPublicationsLogger.WriteLogEntry("Tech Publication Installation Media:" + productMediaFolder);

            string productMediaBinary = productMediaFolder + InstallerWrapperTools.SEInstallerWrapperConstants.SE_PRODUCT_INSTALL_EXE;

            // When setup is missing, nothing is installed and no license variable is set, and
            // Finish reports ERROR_INSTALL_FAILURE.
            if (File.Exists(productMediaBinary))
            {
                SETechPublicationsLogger.WriteLogEntry("***Start Tech Publications Installation.");

                techPubInstallFolder = InstallerWrapperTools.SEInstallerWrapperConstants.SE_DEFAULT_INSTALL_LOCATION;
                SETechPublicationsLogger.WriteLogEntry("Tech Publications Installation folder: " + techPubInstallFolder);

                string appInstallLogfile = InstallerWrapperTools.SEInstallerWrapperAPIs.GetAppInstallationLogfile((int)InstallerWrapperTools.SEInstallerWrapperConstants.INSTALLER_APP.TechPublications);

                // With install folder D:\X and log L.log, this gives /s /clone_wait /v"/qn"
                // /v"INSTALLDIR=\"D:\X\"" /v"/l*v \"L.log\"". The escaped inner quotes keep paths
                // with spaces intact when each /v value reaches msiexec.
                string silentSwitches = "/s /clone_wait /v\"/qn\" /v\"INSTALLDIR=\\\"" + techPubInstallFolder + "\\\"\"" + " /v\"/l*v \\\"" + appInstallLogfile + "\\\"\"";
                SETechPublicationsLogger.WriteLogEntry("Media :" + productMediaBinary);
                SETechPublicationsLogger.WriteLogEntry("Arguments :" + silentSwitches);

                //New background worker to wait for installation but not block the GUI responsivness
                BackgroundWorker productInstallBackgroundWorker = new BackgroundWorker();
                productInstallBackgroundWorker.DoWork += new DoWorkEventHandler(bkInstaller_DoWork);
                productInstallBackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(bkInstaller_ProgressChanged);
                productInstallBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bkInstaller_RunWorkerCompleted);
                productInstallBackgroundWorker.WorkerReportsProgress = true;
                // RunWorkerAsync takes one argument, so the path and switches are joined with "|"
                // and split again at the first "|" in bkInstaller_DoWork.
                productInstallBackgroundWorker.RunWorkerAsync(productMediaBinary + "|" + silentSwitches);

                //Prevent User interference while installing prereqs and tech pubs...
                while (productInstallBackgroundWorker.IsBusy)
                {
                    // The worker raises RunWorkerCompleted through this message pump, so
                    // installExitCode is already updated when the loop ends and the log line below
                    // reads it.
                    Application.DoEvents();
                }

                this.prgTechPub.Style = ProgressBarStyle.Continuous;
                this.prgTechPub.Value = 100;

                SETechPublicationsLogger.WriteLogEntry("***Tech Publications Installation Complete. Exit code: " + installExitCode);

                string licenseFile = InstallerWrapperTools.SEInstallerWrapperConstants.SE_LICENSE_FILE;
                // The exit code is not checked here, so the variable is set whenever the license
                // file exists, even if setup failed.
                if (File.Exists(licenseFile))
                {
                    Environment.SetEnvironmentVariable(InstallerWrapperTools.SEInstallerWrapperConstants.SE_LICENSE_ENV_VARIABLE,
                        licenseFile,
                        EnvironmentVariableTarget.Machine);
                }


            }

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            // Reached on both paths, so Finish is always enabled once this handler returns.
            btnFinish.Text = TechPublication.STR_FINISH;
            btnFinish.Enabled = true;

        }

        /// <summary>
        /// Runs on a worker thread, so it touches no controls. It returns setup's exit code through
        /// e.Result, and any exception, such as a refused elevation prompt, reaches
        /// bkInstaller_RunWorkerCompleted as e.Error.
        /// </summary>
        private void bkInstaller_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;

            string args = e.Argument.ToString();
            // Splits at the first "|", so the path before it must not contain one, while the
            // switches after it may.
            string media = args.Substring(0, args.IndexOf("|"));
            string arguments = args.Substring(args.IndexOf("|") + 1);

            int exitCode;
            ProcessStartInfo ProcessInfo;
            Process Process;

            ProcessInfo = new ProcessStartInfo();
            ProcessInfo.FileName = media;
            ProcessInfo.Arguments = arguments;
            ProcessInfo.CreateNoWindow = true;
            ProcessInfo.UseShellExecute = true; //must be true to use the runas verb
            // The runas verb asks Windows to start setup elevated, which can show a consent
            // prompt.
            ProcessInfo.Verb = "runas";

            Process = new Process();
            Process.StartInfo = ProcessInfo;
            Process.Start();

            DateTime dtStartTime = Process.StartTime;

            Boolean boolProcessPending_Install = true;

            while (boolProcessPending_Install)
            {

                // Polls every 100 ms until setup exits. Its exit code is the worker's result.
                if (Process.HasExited)
                {
                    boolProcessPending_Install = false;
                    // Read before Process.Close below, because the process information is released
                    // by Close.
                    exitCode = Process.ExitCode;
                    e.Result = exitCode;
                    break;
                }

                Thread.Sleep(100);

            }

            Thread.Sleep(1000);
            Process.Close();

            Thread.Sleep(500);

        }

        // This method will be called when the thread is finished.
        private void bkInstaller_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread. On error e.Result is not read, so installExitCode keeps
            // ERROR_INSTALL_FAILURE.
            if (e.Error != null)
            {
                this.prgTechPub.Style = ProgressBarStyle.Blocks;
                this.prgTechPub.Value = 100;
                SETechPublicationsLogger.WriteLogEntry("Tech Publications setup could not be run: " + e.Error.Message);
            }
            else
            {
                installExitCode = (int)e.Result;
            }
        }

        //The method is called whenever the background thread reports progress.
        private void bkInstaller_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }
        private void btnFinish_Click(object sender, EventArgs e)
        {

            // Reports the install outcome to the caller: setup's exit code, or ERROR_INSTALL_FAILURE.
            Environment.ExitCode = installExitCode;
            // Environment.ExitCode set just before is the code the process ends with.
            Application.Exit();
        }
        #endregion Methods

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                // Applied when the window handle is created, which is why the constant goes here
                // and not into a property set at run time.
                createParams.ClassStyle = createParams.ClassStyle | CP_NOCLOSE_BUTTON;
                return createParams;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is only disposed when called from Dispose(), not from the finalizer path.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SETechPubInstaller.InstallationProgress));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.prgTechPub = new System.Windows.Forms.ProgressBar();
            this.btnFinish = new System.Windows.Forms.Button();
            this.lblProgressbar = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(TechPublication.Solid_Edge_Tech_Pubs_Installation_Graphic));
            this.pictureBox1.Location = new System.Drawing.Point(26, 26);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(527, 101);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // prgTechPub
            // 
            this.prgTechPub.Location = new System.Drawing.Point(26, 169);
            this.prgTechPub.Name = "prgTechPub";
            this.prgTechPub.Size = new System.Drawing.Size(527, 26);
            this.prgTechPub.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.prgTechPub.TabIndex = 1;
            // 
            // btnFinish
            // 
            this.btnFinish.Location = new System.Drawing.Point(179, 273);
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.Size = new System.Drawing.Size(224, 28);
            this.btnFinish.TabIndex = 1;
            this.btnFinish.UseVisualStyleBackColor = true;
            this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
            // 
            // lblProgressbar
            // 
            this.lblProgressbar.AutoSize = true;
            this.lblProgressbar.Location = new System.Drawing.Point(26, 147);
            this.lblProgressbar.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblProgressbar.Name = "lblProgressbar";
            this.lblProgressbar.Size = new System.Drawing.Size(35, 13);
            this.lblProgressbar.TabIndex = 3;
            this.lblProgressbar.Text = "label1";
            // 
            // InstallationProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(581, 367);
            this.Controls.Add(this.lblProgressbar);
            this.Controls.Add(this.btnFinish);
            this.Controls.Add(this.prgTechPub);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "InstallationProgress";
            this.Text = "Solid Edge Technical Publications";
            this.Load += new System.EventHandler(this.InstallationProgress_Load);
            this.Shown += new System.EventHandler(this.InstallationProgress_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
