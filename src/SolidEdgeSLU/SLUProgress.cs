using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace SolidEdgeSLU
{
    /// <summary>
    /// Progress window for first activation or an expired license. The request runs on a
    /// BackgroundWorker so the window keeps responding, and the window closes when the work ends.
    /// </summary>
    public class SLUProgress : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ProgressBar SLUProgressBar;
        private System.Windows.Forms.Timer SLUTimer;
        private BackgroundWorker SLULicenseChecker;
        private RichTextBox rtMessage;

        public SLUProgress()
        {
            InitializeComponent();

            SLULicenseChecker.WorkerReportsProgress = true;
            SLULicenseChecker.WorkerSupportsCancellation = true;
            SLULicenseChecker.DoWork += new System.ComponentModel.DoWorkEventHandler(SLULicenseChecker_DoWork);
            SLULicenseChecker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(SLULicenseChecker_RunWorkerCompleted);

            if (!SLULicenseChecker.IsBusy)
            {
                SLULicenseChecker.RunWorkerAsync();
            }
        }

        private void SLULicenseChecker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Cancellation is checked only before the request starts. A request already running is
            // not interrupted.
            if ((sender as BackgroundWorker).CancellationPending == true)
            {
                e.Cancel = true;
            }
            Utilities.GetLicenseFromCALLAVIKWebSite(SolidEdgeSubscription.thisSLUData);
        }

        /// <summary>
        /// Cancelled, failed and finished outcomes all stop the timer and close the window, which
        /// lets Main continue.
        /// </summary>
        private void SLULicenseChecker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled == true)
            {
                SLUTimer.Stop();
                Close();
                return;
            }
            if (e.Error != null)
            {
                SLUTimer.Stop();
                Close();
                return;
            }
            SLUTimer.Stop();
            Close();
        }

        /// <summary>
        /// Closing ends Application.Run right away, so Main continues without waiting for the
        /// worker.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            SLULicenseChecker.CancelAsync();
            SLUTimer.Stop();
            Close();
        }

        /// <summary>
        /// Resets at 100 so the bar keeps cycling. The timer ticks every 6 seconds.
        /// </summary>
        private void OnTimer(object sender, EventArgs e)
        {
            if (SLUProgressBar.Value == 100)
            {
                SLUProgressBar.Value = 0;
            }
            SLUProgressBar.PerformStep();
        }

        /// <summary>
        /// Captions come from the same string table as Main's messages. The bar starts moving only
        /// once the form loads.
        /// </summary>
        private void SLUProgress_Load(object sender, System.EventArgs e)
        {
            WindowState = FormWindowState.Normal;
            String strTitle = "";
            String strMessage = "";
            String strCancel = "";
            SolidEdgeSubscription.m_ResourceObject.GetResourceStringFromID(SolidEdgeSubscription.IDS_MSG_TITLE_PRODUCT_ACTIVIATION, out strTitle);
            SolidEdgeSubscription.m_ResourceObject.GetResourceStringFromID(SolidEdgeSubscription.IDS_MSG_PRODUCT_ACTIVIATION, out strMessage);
            SolidEdgeSubscription.m_ResourceObject.GetResourceStringFromID(SolidEdgeSubscription.IDS_MSG_CANCEL, out strCancel);
            btnCancel.Text = strCancel;
            this.Text = strTitle;
            rtMessage.Text = strMessage;
            SLUTimer.Start();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SLUProgress));
            this.btnCancel = new System.Windows.Forms.Button();
            this.SLUProgressBar = new System.Windows.Forms.ProgressBar();
            this.SLUTimer = new System.Windows.Forms.Timer(this.components);
            this.SLULicenseChecker = new System.ComponentModel.BackgroundWorker();
            this.rtMessage = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // SLUProgressBar
            // 
            resources.ApplyResources(this.SLUProgressBar, "SLUProgressBar");
            this.SLUProgressBar.Name = "SLUProgressBar";
            this.SLUProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // SLUTimer
            // 
            this.SLUTimer.Interval = 6000;
            this.SLUTimer.Tick += new System.EventHandler(this.OnTimer);
            // 
            // rtMessage
            // 
            this.rtMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.rtMessage, "rtMessage");
            this.rtMessage.Name = "rtMessage";
            this.rtMessage.ReadOnly = true;
            // 
            // SLUProgress
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.rtMessage);
            this.Controls.Add(this.SLUProgressBar);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SLUProgress";
            this.ShowIcon = false;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.SLUProgress_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
