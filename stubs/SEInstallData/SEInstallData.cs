// Stand-in for the CAD host's install-data COM interface (SolidEdge.InstallData.Interop.SEInstallData).
// The host itself is not rebuilt: this holds only the members FindSolidEdge calls, so the installer
// compiles. There is no COM under Mono, so FindSolidEdge never gets an object of it and ends in its catch.
namespace SolidEdge.InstallData.Interop
{
    public interface SEInstallData
    {
        int GetMajorVersion();
        int GetMinorVersion();
        int GetServicePackVersion();
        int GetBuildNumber();
        string GetInstalledPath();
    }
}
