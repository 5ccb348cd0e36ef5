using System.IO;
using InstallerWrapperTools;
using Microsoft.Win32;
using Xunit;

public class InstallerWrapperToolsTests
{
    // On Linux a folder passes only as "/\Name": its parent must end at the last "\" and GetFullPath
    // must leave it as it is (see the README). The rules that GetFullPath and the root's existence
    // make cannot fail for a path that passes the parent rule here.
    [Fact]
    public void IsInstallFolderOK_AcceptsAFolderUnderAnExistingRoot()
    {
        Assert.True(SEInstallerWrapperAPIs.IsInstallFolderOK("  /\\Solid Edge Technical Publications 2025 "));
    }

    [Theory]
    [InlineData("   ")]                    // empty once trimmed
    [InlineData("/\\bad\0name")]          // an invalid path character
    [InlineData("relative\\folder")]       // not rooted
    [InlineData("/tmp/folder")]            // no "\" at all: the parent cannot be cut
    [InlineData("/\\parent\\folder")]      // the parent does not end at the last "\"
    public void IsInstallFolderOK_RejectsEachBrokenRule(string folder)
    {
        Assert.False(SEInstallerWrapperAPIs.IsInstallFolderOK(folder));
    }

    [Fact]
    public void GetAppInstallationLogfile_NamesTheTechPubLogAndDeletesTheOldOne()
    {
        string expected = Path.GetTempPath().TrimEnd('\\') + "\\SETechPubInstall.log";
        File.WriteAllText(expected, "old run");

        string log = SEInstallerWrapperAPIs.GetAppInstallationLogfile((int)SEInstallerWrapperConstants.INSTALLER_APP.TechPublications);

        Assert.Equal(expected, log);
        Assert.False(File.Exists(log));
    }

    [Fact]
    public void FindPCBCollaborationGivesTheVersionKeyOnlyWithTheDllPresent()
    {
        const string entry = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{4CED37AD-A90E-4E81-B6D6-8FF23E9F275F}";
        string location = Path.Combine(Path.GetTempPath(), "pcb-" + System.Guid.NewGuid().ToString("N"));
        string version = "", found = "x";
        try
        {
            Registry.LocalMachine.CreateSubKey(entry).SetValue("InstallLocation", location);
            SEInstallerWrapperAPIs.FindPCBCollaboration(ref version, ref found);
            Assert.Equal("", found);
            File.WriteAllText(location + "\\Program\\EDMDCollaborator.dll", "");
            SEInstallerWrapperAPIs.FindPCBCollaboration(ref version, ref found);
            Assert.Equal("SE2020", found);
        }
        finally
        {
            Registry.LocalMachine.DeleteSubKeyTree(entry);
        }
    }
}
