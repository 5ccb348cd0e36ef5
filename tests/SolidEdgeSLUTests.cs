using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using SolidEdgeSLU;
using Xunit;

public class SolidEdgeSLUTests
{
    /// <summary>
    /// BaseDirectory ends in "/", which is trimmed so the "\" paths built from Bin have one
    /// separator.
    /// </summary>
    private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');

    [Fact]
    public void ArgumentsTellFirstActivationFromRenewal()
    {
        var first = new SLUData { strProgramFolder = Bin };
        // A nonzero ACID marks first activation, and strTM takes today's date as MMddyyyy.
        Utilities.CollectCommandLineArguments("CID=C1;MN=host;ACID=PX-1;PVR=225;NDAYS=0", first);
        Assert.True(first.bFirstTimeActivation);
        Assert.Equal("PX-1", first.strID);
        Assert.Equal(DateTime.Now.ToString("MMddyyyy"), first.strTM);
        Assert.Equal(Bin + "\\ResDlls\\0009\\SELicWiz.drx", first.strResourceFile);

        var renewal = new SLUData();
        // ACID=0 marks a renewal; INST is cut at the space, and an NDAYS that is not a number
        // gives 0.
        Utilities.CollectCommandLineArguments("CID=C1;ACID=0;INST=12345 -01;NDAYS=soon", renewal);
        Assert.False(renewal.bFirstTimeActivation);
        Assert.Equal("12345", renewal.strINST);
        Assert.Equal(0, renewal.intDaysTillExpire);
    }

    [Fact]
    public void ResourceStringsComeFromTheHostFilesBesideTheExe()
    {
        var resources = new ResourceClass();
        resources.ClearResourceHandle();
        resources.ResourceFile(Bin + "\\ResDlls\\0009\\SELicWiz.drx");
        // 29 is the length of the string: 5 + 1 + 4 + 1 + 7 + 1 + 10.
        Assert.Equal(29, resources.GetResourceStringFromID(SolidEdgeSubscription.IDS_MSG_TITLE_PRODUCT_ACTIVIATION, out string title));
        Assert.Equal("Solid Edge Product Activation", title);
        // An ID that the file lacks gives 0 and an empty string.
        Assert.Equal(0, resources.GetResourceStringFromID(SolidEdgeSubscription.IDS_SUB_DAYS_REMAINING, out string missing));
        Assert.Equal("", missing);

        resources.ClearResourceHandle();
        resources.ResourceFile(Bin + "\\ResDlls\\0009\\Jutil.drx");
        resources.GetResourceStringFromID(SolidEdgeSubscription.IDS_SUB_DAYS_REMAINING, out string days);
        // The string comes back unformatted, with its "%d" placeholder still in it.
        Assert.Contains("%d", days);
    }

    [Fact]
    public void ProductFamilyComesFromTheIniElseSE()
    {
        string folder = SETechPubInstallerTests.NewFolder() + "/";
        Assert.Equal("SE", Utilities.GetProductFamily(folder));
        // Without MONO_IOMAP, File.Exists looks for the "\" name and the profile reader reads "/".
        File.WriteAllText(folder + "\\SELicense.ini", "");
        // Only the key in [Product] counts, with the spaces around its value trimmed.
        File.WriteAllText(folder + "SELicense.ini", "[Other]\nProductLicenseName=NO\n[Product]\nProductLicenseName = SEFAMILY\n");
        Assert.Equal("SEFAMILY", Utilities.GetProductFamily(folder));
    }

    [Fact]
    public void NetworkCheckSeesThisMachinesInterfaceUp()
    {
        // This passes only if some interface other than loopback is up.
        Assert.True(Utilities.IsNetworkConnected());
    }

    [Theory]
    [InlineData("INCREMENT feature ugslmd 224.0 permanent uncounted")]   // older than the product
    [InlineData("FEATURE feature otherd 226 permanent uncounted")]       // wrong daemon
    [InlineData("FEATURE feature ugslmd 226 1-jan-2020 uncounted")]      // expired
    [InlineData("FEATURE feature ugslmd 226 permanent HOSTID=ANY")]      // HOSTID without COMPOSITE2
    public void DownloadedLicenceIsRefused(string feature)
    {
        string licence = Path.Combine(SETechPubInstallerTests.NewFolder(), "SELicense.lic");
        File.WriteAllText(licence, "SERVER this_host ANY\n" + feature + "\n");
        Assert.False(Utilities.IsDownloadedLicenseValid(licence, "225"));
    }

    [Fact]
    public void SoldToIdIsReadOnlyAfterTheServerLineAndOnlyWhenNumeric()
    {
        var data = new SLUData { strFileName = Path.Combine(SETechPubInstallerTests.NewFolder(), "SELicense.lic") };
        // The VENDOR_STRING before SERVER is skipped, and "ABC-1" is skipped for not being
        // numeric.
        File.WriteAllText(data.strFileName, "VENDOR_STRING=\"999-before\"\nSERVER host server_id\nFEATURE f ugslmd 1 permanent VENDOR_STRING=\"ABC-1\"\n");
        Utilities.ReadSoldToIDFromLicenseFile(data);
        Assert.Equal("", data.strINST);
        File.AppendAllText(data.strFileName, "INCREMENT f ugslmd 1 permanent VENDOR_STRING=\"12345-01\"\n");
        Utilities.ReadSoldToIDFromLicenseFile(data);
        // The numeric VENDOR_STRING is cut at its "-".
        Assert.Equal("12345", data.strINST);
    }

    [Fact]
    public void DataNodeNeedsTheLowerCaseMd5OfItsText()
    {
        byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("licence text"));
        // BitConverter gives upper-case hex with dashes; once the dashes are removed, only the
        // lower-case form is accepted.
        string md5 = BitConverter.ToString(hash).Replace("-", "");
        Assert.False(Utilities.VerifyDataNode("licence text", md5));
        Assert.True(Utilities.VerifyDataNode("licence text", md5.ToLowerInvariant()));
        Assert.False(Utilities.VerifyDataNode("other text", md5.ToLowerInvariant()));
    }

    [Fact]
    public void ResponseNodesAreReadBetweenTheirTags()
    {
        const string response = "<response><code>Error</code><data></data></response>";
        Assert.Equal("Error", Utilities.GetDataFromResponseString(response, "code"));
        // An empty pair of tags and a missing tag both give "".
        Assert.Equal("", Utilities.GetDataFromResponseString(response, "data"));
        Assert.Equal("", Utilities.GetDataFromResponseString(response, "checksum"));
    }

    // These ask the licence service stand-in, which .ci/run starts (stubs/license-service.sh start).
    [Fact]
    public void RenewalIsRefusedByTheServiceAndTheStatusIsReportedHome()
    {
        // A random sold-to ID makes the line found in the shared service log belong to this run.
        string soldTo = new Random().Next(10000, 99999).ToString();
        var data = new SLUData { strProgramFolder = Bin + "/", strSYSN = "C1", strINST = soldTo, strPVR = "225", strTM = DateTime.Now.ToString() };

        // True means the service answered, not that it granted a licence.
        Assert.True(Utilities.GetLicenseFromCALLAVIKWebSite(data));
        Utilities.ProcessAndValidateResponseStream(data, out SLUResponseData response);
        Assert.Equal("Error", response.strCode);
        Assert.Equal("101201", response.strSysCode);
        Assert.Equal("", response.strData);
        Assert.Equal(Utilities.VerifyDataNode(response.strData, response.strChecksum), response.bValidData);
        // An empty data node passes its checksum, so a refusal still counts as valid data.
        Assert.True(response.bValidData);

        data.intProcessStatus = 0;
        Utilities.ReportProcessStatus(data);
        Assert.Contains("SLU_RH: INST=" + soldTo + " PRD=SE RPVL=0", File.ReadAllText(Path.Combine(Path.GetTempPath(), "LicenseService.log")));
    }
}
