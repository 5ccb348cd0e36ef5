/*
 * Acts as the first screen of an installer. On load it exits early, each time with its own exit
 * code, when the user is not an administrator or when an earlier edition is found in the registry.
 * Otherwise it fills the shared settings in SEInstallerWrapperConstants, loads the EULA and sets
 * the control texts. The checkbox and text box events all call EnableInstallButton. Install copies
 * the chosen folder and license into the shared settings, hides this form and shows
 * InstallationProgress, and closing that form ends the application. FormClosing turns any other
 * close into a cancel exit code.
 */
using InstallerWrapperTools;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using System.Security.Permissions;

namespace SETechPubInstaller
{
    public partial class SETechPublications : Form
    {
        const string strTCAppBrokerExe = "setup.exe";
        /// <summary>
        /// Values written to Environment.ExitCode: 1925 for a non-administrator, 1003 when an
        /// earlier edition is found, and 2322 when the form closes as a cancel.
        /// </summary>
        const int WIN_INST_ERROR_NOT_ADMIN_ACCOUNT = 1925;
        const int WIN_INST_ERROR_ALREADY_INSTALLED = 1003;
        const int WIN_INST_ERROR_USER_CANCELLED = 2322;
        /// <summary>
        /// Created along with the form, so one progress form exists before Load runs. It is shown
        /// only by btnInstall_Click.
        /// </summary>
        InstallationProgress thisInstallationProgress = new InstallationProgress();

        /// <summary>
        /// Constructor. Inits the UI
        /// </summary>
        public SETechPublications()
        {
            InitializeComponent();
        }

        /// <summary>
        /// On load, init the string labels
        /// </summary>
        private void SETechPublications_Load(object sender, EventArgs e)
        {
            string strVersion = "";
            string strInstallationPath = "";
            string strTechPubVer = "";
            string strInstallLocation = "";
            bool booIsAdmin = SEInstallerWrapperAPIs.IsAdministrator();
            if (booIsAdmin == false)
            {
                MessageBox.Show(TechPublication.STR_NOT_AN_ADMIN,
                    TechPublication.STR_APP_TITLE,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                SETechPublicationsLogger.WriteLogEntry("User doesn't have admin privileges.");
                System.Environment.ExitCode = WIN_INST_ERROR_NOT_ADMIN_ACCOUNT;
                Application.Exit();
                return;
            }

            // These shared settings must be set before the default location is built below,
            // because that path and btnBrowse_Click both append SE_DEFAULT_INSTALL_FOLDER.
            SEInstallerWrapperConstants.SE_LICENSE_ENV_VARIABLE = "SE_TECHPUB_LICENSE_SERVER";
            SEInstallerWrapperConstants.SE_DEFAULT_INSTALL_FOLDER = "Solid Edge Technical Publications 2025";
            SEInstallerWrapperConstants.SE_PRODUCT_INSTALL_EXE = "Solid_Edge_Technical_Publications_2025.exe";

            string strLicense = "";
            string strRootPath = SEInstallerWrapperConstants.SE_INST_WRAP_EXEC_FOLDER;
            if (strRootPath.EndsWith("\\") == false)
                strRootPath = strRootPath + "\\";
            SETechPublicationsLogger.WriteLogEntry("Installation Root: " + strRootPath);
            strLicense = strLicense + strRootPath + "universalEULA.rtf";

            // strInstallLocation comes back non-empty only when a registry entry's folder also
            // holds Edgepublications.exe, so a stale key on its own does not block installation.
            FindTechPublication(ref strTechPubVer, ref strInstallLocation);
            if (strInstallLocation.Length > 0)
            {
                MessageBox.Show(TechPublication.STR_TECH_PUB_ALREADY_INSTALLED,
                TechPublication.STR_APP_TITLE,
                MessageBoxButtons.OK);
                System.Environment.ExitCode = WIN_INST_ERROR_ALREADY_INSTALLED;
                Application.Exit();
                return;
            }
            // FormClosing reports the cancel exit code only while this value is still
            // SOLID_EDGE_TECH_PUB. It is set after the checks above, whose Application.Exit also
            // passes through FormClosing and must keep their own exit codes.
            SEInstallerWrapperConstants.SE_ACTIVE_FORM = EnumInstallerType.SOLID_EDGE_TECH_PUB;


            // With no EULA file the rich text box stays empty, and the agreement checkbox still
            // works.
            if (File.Exists(strLicense))
            {
                rtxtEULA.LoadFile(strLicense);
            }
            SETechPublicationsLogger.WriteLogEntry("Installation Media Root: " + strRootPath);
            // On a typical system this yields "C:\Program Files\Siemens\Solid Edge Technical
            // Publications 2025".
            string strProgramFilesFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);
            if (strProgramFilesFolder.EndsWith("\\") == false)
                strProgramFilesFolder = strProgramFilesFolder + "\\";
            SEInstallerWrapperConstants.SE_DEFAULT_INSTALL_LOCATION
                = strProgramFilesFolder + "Siemens\\" + SEInstallerWrapperConstants.SE_DEFAULT_INSTALL_FOLDER;

            // ..... init strings
            this.Text = TechPublication.STR_APP_TITLE;
            lblInstallLocation.Text = TechPublication.STR_INSTALL_LOCATION;
            // Setting Text raises TextChanged and so calls EnableInstallButton. The button stays
            // disabled because the agreement box is still unchecked.
            txtInstallLocation.Text = SEInstallerWrapperConstants.SE_DEFAULT_INSTALL_LOCATION;
            btnBrowse.Text = TechPublication.STR_BROWSE;
            lblLicenseFile.Text = TechPublication.STR_LICENSE_FILE;
            btnBrowseLicenseFile.Text = TechPublication.STR_BROWSE2;
            btnInstall.Text = TechPublication.STR_INSTALL;
            chkLicenseAgreement.Text = TechPublication.IDS_LICENSE_AGREEMENT;

            // A missing Solid Edge only produces a warning. Unlike the two checks above, loading
            // continues and installation stays possible.
            SEInstallerWrapperAPIs.FindSolidEdge(ref strVersion, ref strInstallationPath);
            if (strInstallationPath.Equals("") == false)
            {
                SETechPublicationsLogger.WriteLogEntry("Solid Edge version: " + strVersion + " at :" + strInstallationPath);
            }
            else
            {
                MessageBox.Show(TechPublication.STR_SE_REQUIRED_TO_PUBLISH,
                TechPublication.STR_APP_TITLE,
                MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Probes the codes in a fixed order and stops at the first one that yields a path.
        /// FindTechPublicationVersion replaces strVersion with a display name, so on return it
        /// holds the name of the last edition tried. For example, a hit on "219" leaves "Solid Edge
        /// Technical Publications 2019", and no hit at all leaves the 2024 name.
        /// </summary>
        private static void FindTechPublication(ref string strVersion, ref string strInstallationPath)
        {
            strVersion = "110";
            FindTechPublicationVersion(ref strVersion, ref strInstallationPath);

            if (strInstallationPath.Length == 0)
            {
                strVersion = "219";
                FindTechPublicationVersion(ref strVersion, ref strInstallationPath);
            }
            if (strInstallationPath.Length == 0)
            {
                strVersion = "220";
                FindTechPublicationVersion(ref strVersion, ref strInstallationPath);
            }
            if (strInstallationPath.Length == 0)
            {
                strVersion = "221";
                FindTechPublicationVersion(ref strVersion, ref strInstallationPath);
            }
            if (strInstallationPath.Length == 0)
            {
                strVersion = "222";
                FindTechPublicationVersion(ref strVersion, ref strInstallationPath);
            }
            if (strInstallationPath.Length == 0)
            {
                strVersion = "223";
                FindTechPublicationVersion(ref strVersion, ref strInstallationPath);
            }
            if (strInstallationPath.Length == 0)
            {
                strVersion = "224";
                FindTechPublicationVersion(ref strVersion, ref strInstallationPath);
            }
        }//end of: FindTechPublication()

        /// <summary>
        /// Looks up an installed edition in the registry
        /// </summary>
        /// <param name="strVersion"></param>
        /// <param name="strInstallationPath"></param>
        private static void FindTechPublicationVersion(ref string strVersion, ref string strInstallationPath)
        {
            // Maps a code to a key suffix and a display name. An unrecognised code keeps an empty
            // suffix, which is the same key as "110", and strVersion stays unchanged.
            // strInstallationPath is written only on success and never cleared, so callers must
            // pass it in empty.
            string strCurrent = "";
            string strKeyVersion = "";
            string strKey = "";
            try
            {
                using RegistryKey theRegKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);
                if (strVersion.Equals("110"))
                {
                    strKeyVersion = "";
                    strVersion = "Solid Edge Technical Publications ST10";
                }
                else if (strVersion.Equals("219"))
                {
                    strKeyVersion = " 2019";
                    strVersion = "Solid Edge Technical Publications 2019";
                }
                else if (strVersion.Equals("220"))
                {
                    strKeyVersion = " 2020";
                    strVersion = "Solid Edge Technical Publications 2020";
                }
                else if (strVersion.Equals("221"))
                {
                    strKeyVersion = " 2021";
                    strVersion = "Solid Edge Technical Publications 2021";
                }
                else if (strVersion.Equals("222"))
                {
                    strKeyVersion = " 2022";
                    strVersion = "Solid Edge Technical Publications 2022";
                }
                else if (strVersion.Equals("223"))
                {
                    strKeyVersion = " 2023";
                    strVersion = "Solid Edge Technical Publications 2023";
                }
                else if (strVersion.Equals("224"))
                {
                    strKeyVersion = " 2024";
                    strVersion = "Solid Edge Technical Publications 2024";
                }

                // "221" gives SOFTWARE\WOW6432Node\Siemens\Solid Edge Technical Publications
                // 2021\Settings. "110" gives the key with no year.
                strKey = @"SOFTWARE\WOW6432Node\Siemens\Solid Edge Technical Publications###\Settings".Replace("###", strKeyVersion);

                using var publicationLocationKey = Registry.LocalMachine.OpenSubKey(strKey);
                if (publicationLocationKey != null)
                {
                    // A missing Location64 value becomes "", which skips the executable check and
                    // leaves the path unset.
                    var location64 = publicationLocationKey.GetValue("Location64");
                    strCurrent = location64 is null ? "" : location64.ToString();

                    if (strCurrent.Length > 0)
                    {
                        string exeLocation = strCurrent;
                        if (exeLocation.EndsWith("\\") == false)
                        {
                            exeLocation += "\\";
                        }
                        exeLocation += "Edgepublications.exe";
                        if (File.Exists(exeLocation) == true)
                        {
                            strInstallationPath = strCurrent;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any registry or file error is logged and swallowed, leaving the path empty so
                // the caller goes on to the next code.
                SETechPublicationsLogger.WriteLogEntry("FindTechPublicationVersion excepton:" + ex.ToString());
            }
        }

        private void btnInstall_Click(object sender, EventArgs e)
        {
            string strLicenseFile = txtLicenseFile.Text;
            strLicenseFile = strLicenseFile.Trim();
            // The agreement and folder are checked again here rather than relying on the button's
            // enabled state.
            if (chkLicenseAgreement.Checked && SEInstallerWrapperAPIs.IsInstallFolderOK(txtInstallLocation.Text))
            {
                SEInstallerWrapperConstants.SE_DEFAULT_INSTALL_LOCATION = txtInstallLocation.Text;
                // An empty or missing license path leaves SE_LICENSE_FILE as it was.
                if (strLicenseFile.Length > 0)
                {
                    if (File.Exists(strLicenseFile) == true)
                    {
                        SEInstallerWrapperConstants.SE_LICENSE_FILE = strLicenseFile;
                    }
                }
                thisInstallationProgress.FormClosed += new FormClosedEventHandler(thisInstallationProgress_FormClosed);
                // The form is hidden, not closed. Closing the form passed to Application.Run would
                // end the message loop, and FormClosing would also set the cancel code.
                this.Hide();
                thisInstallationProgress.Show();
            }
        }

        void thisInstallationProgress_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Application.Exit also raises this hidden form's FormClosing, which sets the cancel
            // code if SE_ACTIVE_FORM still equals SOLID_EDGE_TECH_PUB at that moment.
            Application.Exit();
        }

        private void chkLicenseAgreement_CheckedChanged(object sender, EventArgs e)
        {
            EnableInstallButton();
        }

        /// <summary>
        /// Enables Install only when the agreement is checked, IsInstallFolderOK accepts the
        /// folder, and the trimmed license path is either empty or names an existing file. A
        /// license of "  " trims to empty and is allowed. A path to a missing .lic file disables
        /// the button.
        /// </summary>
        private void EnableInstallButton()
        {
            bool bEnableInstall = false;
            string strLicenseFile;

            strLicenseFile = txtLicenseFile.Text;
            strLicenseFile = strLicenseFile.Trim();

            if ((chkLicenseAgreement.Checked) && (SEInstallerWrapperAPIs.IsInstallFolderOK(txtInstallLocation.Text)))
            {
                bEnableInstall = true;
                if (strLicenseFile.Length > 0)
                {
                    if (File.Exists(strLicenseFile) == false)
                    {
                        bEnableInstall = false;
                    }
                }
            }
            else
            {
                bEnableInstall = false;
            }
            btnInstall.Enabled = bEnableInstall;
        }

        private void txtInstallLocation_TextChanged(object sender, EventArgs e)
        {
            EnableInstallButton();
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // The chosen folder gets the default folder name appended. Picking "D:\Apps" yields
            // "D:\Apps\Solid Edge Technical Publications 2025", and setting Text re-runs
            // EnableInstallButton.
            dlgFolderBrowse.ShowNewFolderButton = true;
            if (dlgFolderBrowse.ShowDialog() == DialogResult.OK)
            {
                // item was selected
                if (dlgFolderBrowse.SelectedPath.Length > 0)
                {
                    string strPath = dlgFolderBrowse.SelectedPath;
                    if (strPath.EndsWith("\\") == false)
                        strPath = strPath + "\\";
                    strPath = strPath + SEInstallerWrapperConstants.SE_DEFAULT_INSTALL_FOLDER;
                txtInstallLocation.Text = strPath;
                }
            }
        }

        private void txtLicenseFile_Leave(object sender, EventArgs e)
        {
            string strItem = "";
            // An empty field is accepted. A non-empty one is written back trimmed only if the file
            // exists; otherwise focus returns to the field with its text selected, so the user
            // cannot move on until it is corrected or cleared.
            strItem = ((TextBox)sender).Text;
            strItem = strItem.Trim();
            if (strItem.Length > 0)
            {
                if (File.Exists(strItem) == true)
                {
                    txtLicenseFile.Text = strItem;
                }
                else
                {
                    txtLicenseFile.Focus();
                    txtLicenseFile.SelectAll();
                }
            }
        }

        private void txtLicenseFile_TextChanged(object sender, EventArgs e)
        {
            EnableInstallButton();
        }

        private void btnBrowseLicenseFile_Click(object sender, EventArgs e)
        {    
            dlgLicenseFile.Filter = "License files (*.lic;*.dat;*.txt)|*.lic;*.dat;*.txt|All files (*.*)|*.*";
            // The dialog only returns names that exist. Assigning to txtLicenseFile.Text raises
            // TextChanged and so calls EnableInstallButton.
            dlgLicenseFile.CheckFileExists = true;
            if (dlgLicenseFile.ShowDialog() == DialogResult.OK)
            {
                // item was selected
                string strItem = dlgLicenseFile.FileName;
                if (strItem.Length > 0)
                {
                    if (File.Exists(strItem) == true)
                    {
                        txtLicenseFile.Text = strItem;
                    }
                }
            }
        }

        private void txtInstallLocation_Leave(object sender, EventArgs e)
        {
            string strItem;
            strItem = ((TextBox)sender).Text;
            // A rejected folder keeps focus in the field with its text selected.
            // EnableInstallButton then runs in either case, so the button reflects the final text.
            if (SEInstallerWrapperAPIs.IsInstallFolderOK(strItem) == false)
            {
                txtInstallLocation.SelectAll();
                txtInstallLocation.Focus();
            }
            EnableInstallButton();
        }

        private void SETechPublications_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (InstallerWrapperTools.SEInstallerWrapperConstants.SE_ACTIVE_FORM == EnumInstallerType.SOLID_EDGE_TECH_PUB)
            {
                // Only the exit code is set. The close itself is never cancelled.
                System.Environment.ExitCode = WIN_INST_ERROR_USER_CANCELLED;
            }
        }      
    }
}
