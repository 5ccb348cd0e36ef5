using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using InstallerWrapperTools;
using Microsoft.Win32;
using SETechPubInstaller;
using Xunit;

// The tests share forms, static settings, the registry and the helper's log: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SETechPubInstallerTests
{
    internal static string NewFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    [Fact]
    public void InstallRunsTheSetupFromTheMediaAndEnablesFinish()
    {
        string media = NewFolder();
        string setup = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TechPubSetup.exe");
        // The wrapper checks the "\" name and starts the "/" one (see stubs/start-installer.sh).
        Directory.CreateDirectory(Path.Combine(media, "TechPublication"));
        File.Copy(setup, media + "/TechPublication/Solid_Edge_Technical_Publications_2025.exe");
        File.Copy(setup, media + "/\\TechPublication\\Solid_Edge_Technical_Publications_2025.exe");
        SEInstallerWrapperConstants.SE_INST_WRAP_EXEC_FOLDER = media + "/";
        SEInstallerWrapperConstants.SE_PRODUCT_INSTALL_EXE = "Solid_Edge_Technical_Publications_2025.exe";
        SEInstallerWrapperConstants.SE_DEFAULT_INSTALL_LOCATION = media + "/installed";

        using (var progress = new InstallationProgress())
        {
            Control finish = progress.Controls["btnFinish"];
            progress.Show();
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!finish.Enabled && DateTime.Now < end) { Application.DoEvents(); }

            Assert.True(finish.Enabled);
            Assert.True(File.Exists(media + "/installed/Edgepublications.exe"));
            Assert.Contains("setup completed", File.ReadAllText(Path.GetTempPath() + "\\SETechPubInstall.log"));
        }
    }

    [Fact]
    public void InstallIsEnabledOnlyWithTheAgreementAGoodFolderAndAnExistingOrBlankLicence()
    {
        string licence = Path.Combine(NewFolder(), "site.lic");
        File.WriteAllText(licence, "SERVER this_host ANY");
        using (var main = new SETechPublications())
        {
            var agreement = (CheckBox)main.Controls["chkLicenseAgreement"];
            Control folder = main.Controls["txtInstallLocation"], licenceFile = main.Controls["txtLicenseFile"], install = main.Controls["btnInstall"];

            folder.Text = "/\\Solid Edge Technical Publications 2025";
            Assert.False(install.Enabled);
            agreement.Checked = true;
            Assert.True(install.Enabled);
            licenceFile.Text = licence + ".missing";
            Assert.False(install.Enabled);
            licenceFile.Text = licence;
            Assert.True(install.Enabled);
            folder.Text = "\\Siemens\\Solid Edge Technical Publications 2025";
            Assert.False(install.Enabled);
        }
    }

    private static string FindTechPublicationVersion(string version)
    {
        string path = "";
        var args = new object[] { version, path };
        typeof(SETechPublications).GetMethod("FindTechPublicationVersion", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
        return (string)args[1];
    }

    [Fact]
    public void EditionLookupNeedsTheRegistryKeyAndTheExeInItsFolder()
    {
        const string edition = @"SOFTWARE\WOW6432Node\Siemens\Solid Edge Technical Publications 2024";
        string location = NewFolder();
        try
        {
            Registry.LocalMachine.CreateSubKey(edition + @"\Settings").SetValue("Location64", location);
            Assert.Equal("", FindTechPublicationVersion("224"));
            File.WriteAllText(location + "\\Edgepublications.exe", "");
            Assert.Equal(location, FindTechPublicationVersion("224"));
        }
        finally
        {
            Registry.LocalMachine.DeleteSubKeyTree(edition);
        }
    }
}
