using System;
using System.IO;
using System.Linq;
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

    // Lays the setup stand-in as the media: the wrapper checks the "\" name and starts the "/" one
    // (see stubs/start-installer.sh).
    private static string NewMedia()
    {
        string media = NewFolder();
        string setup = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TechPubSetup.exe");
        Directory.CreateDirectory(Path.Combine(media, "TechPublication"));
        File.Copy(setup, media + "/TechPublication/Solid_Edge_Technical_Publications_2025.exe");
        File.Copy(setup, media + "/\\TechPublication\\Solid_Edge_Technical_Publications_2025.exe");
        return media;
    }

    // Runs the progress window until Finish is enabled, clicks it and gives the exit code it set.
    private static int Install(string media, string installFolder)
    {
        SEInstallerWrapperConstants.SE_INST_WRAP_EXEC_FOLDER = media + "/";
        SEInstallerWrapperConstants.SE_PRODUCT_INSTALL_EXE = "Solid_Edge_Technical_Publications_2025.exe";
        SEInstallerWrapperConstants.SE_DEFAULT_INSTALL_LOCATION = installFolder;
        using (var progress = new InstallationProgress())
        {
            var finish = (Button)progress.Controls["btnFinish"];
            progress.Show();
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!finish.Enabled && DateTime.Now < end) { Application.DoEvents(); }
            Assert.True(finish.Enabled);
            finish.PerformClick();
            return TakeExitCode();
        }
    }

    // The exit code a form set for the process, which is reset for the test host.
    private static int TakeExitCode()
    {
        int exitCode = Environment.ExitCode;
        Environment.ExitCode = 0;
        return exitCode;
    }

    [Fact]
    public void InstallRunsTheSetupFromTheMediaAndFinishReportsSuccess()
    {
        string media = NewMedia();

        Assert.Equal(0, Install(media, media + "/installed"));
        Assert.True(File.Exists(media + "/installed/Edgepublications.exe"));
        Assert.Contains("setup completed", File.ReadAllText(Path.GetTempPath() + "\\SETechPubInstall.log"));
    }

    [Fact]
    public void FinishReportsASetupThatFailsOrDoesNotRun()
    {
        string media = NewMedia();
        File.WriteAllText(media + "/taken", "");
        Assert.NotEqual(0, Install(media, media + "/taken"));   // setup cannot create the folder

        File.Delete(media + "/TechPublication/Solid_Edge_Technical_Publications_2025.exe");
        Assert.Equal(1603, Install(media, media + "/installed"));   // setup cannot be started
        File.Delete(media + "/\\TechPublication\\Solid_Edge_Technical_Publications_2025.exe");
        Assert.Equal(1603, Install(media, media + "/installed"));   // no setup in the media
        Assert.False(Directory.Exists(media + "/installed"));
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

    // Shows the installer as Main does, closes the message box of its load, and gives the exit code
    // that the load set.
    private static int LoadExitCode()
    {
        using (var timer = new Timer { Interval = 200 })
        using (var main = new SETechPublications())
        {
            timer.Tick += (sender, e) => { foreach (Form box in Application.OpenForms.Cast<Form>().ToArray()) { if (box.Modal) { box.Close(); } } };
            timer.Start();
            main.Show();
            return TakeExitCode();
        }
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
            Assert.Equal(1003, LoadExitCode());   // not the cancel code of FormClosing
        }
        finally
        {
            Registry.LocalMachine.DeleteSubKeyTree(edition);
        }
    }
}
