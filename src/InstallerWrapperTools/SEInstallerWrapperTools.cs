/// <summary>
/// Contains tools used in Solid Edge Installation Wrapper.
/// </summary>
using System;
using System.IO;
using System.Windows.Forms;
using System.Security.Principal;
using System.DirectoryServices.AccountManagement;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Interop = SolidEdge.InstallData.Interop;
using System.Text;
using System.Resources;

namespace InstallerWrapperTools
{
    /// <summary>
    /// Groups the kernel32 short/long path conversions. FindSolidEdge and IsInstallFolderOK call
    /// GetLongPathName directly to expand names that contain '~'.
    /// </summary>
    public class FolderUtils
    {
        /// <summary>
        /// Both imports return 0 on failure. Because SetLastError is true, the error code can then
        /// be read with Marshal.GetLastWin32Error, as GetNormalizedPathname does.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int GetLongPathName(string path, StringBuilder buffer, int buflen);
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int GetShortPathName(string path, StringBuilder buffer, int buflen);
        /// <summary>
        /// Normalizes a path by converting it to its short form and back to its long form, so the
        /// result uses the component names as the file system reports them rather than as typed.
        /// </summary>
        public static string GetNormalizedPathname(string path)
        {
            StringBuilder builder = new StringBuilder(259);
            // The short-name lookup fails for a path that does not exist. That failure becomes an
            // ArgumentException carrying the path and the Win32 error code.
            if (GetShortPathName(path, builder, builder.Capacity) == 0) { throw new ArgumentException("'" + path + "', error=" + Marshal.GetLastWin32Error()); }
            // The same builder serves as output again. Its current text is copied out by ToString
            // before the call, so the input is the short form just produced.
            GetLongPathName(builder.ToString(), builder, builder.Capacity);
            return builder.ToString();
        }
    }
    /// <summary>
    /// Define wrapper APIs that will be used in 
    /// </summary>
    public class SEInstallerWrapperAPIs
    {
        /// <summary>
        /// Checks if Solid Edge is present and get its related information: version and installation path
        /// </summary>        
        /// <param name="strVersion">Set as an out parameter to return the executable version.</param>
        /// <param name="strSEInstallationPath">Set as an out parameter to return the path of Solid Edge installation folder..</param>        
        public static void FindSolidEdge(ref string strVersion, ref string strSEInstallationPath)
        {
            // Outputs start empty. A failure leaves strSEInstallationPath as the caller passed it,
            // and strVersion gets whatever version text was built before the failure.
            string strFoundVersion = string.Empty;
            string installPath = string.Empty;
            try
            {
                Interop.SEInstallData oSE = null;
                // Activating the install-data COM class by its class ID throws when that class
                // cannot be created, which lands in the catch below.
                Type SolidEdgeInstSEInstallDataType = Type.GetTypeFromCLSID(new Guid("42E042A6-18A0-11D5-BBB2-00C04F79BEA5"));
                oSE = (Interop.SEInstallData)Activator.CreateInstance(SolidEdgeInstSEInstallDataType);
                if (oSE != null)
                {
                    strFoundVersion = oSE.GetMajorVersion().ToString() + "." + oSE.GetMinorVersion().ToString() + "." + oSE.GetServicePackVersion().ToString() + "." + oSE.GetBuildNumber().ToString();
                    installPath = oSE.GetInstalledPath();
                    // A '~' marks an 8.3 short name. A non-zero return is taken as success;
                    // otherwise the short form is kept.
                    if (installPath.Contains("~"))
                    {
                        StringBuilder pathBuilder = new StringBuilder(255);
                        if (FolderUtils.GetLongPathName(installPath, pathBuilder, pathBuilder.Capacity) > 0)
                        {
                            installPath = pathBuilder.ToString();
                        }
                    }
                }
                // Trims to the product root, e.g. "C:\\Apps\\SE\\Program\\" loses its trailing
                // backslash, then the case-insensitive "\\program" suffix, giving "C:\\Apps\\SE".
                if (installPath.Length > 0)
                {
                    string strTemp = installPath;
                    string strProgram = "\\program";
                    if (strTemp.EndsWith("\\")) { strTemp = strTemp.Substring(0, strTemp.Length - 1); }
                    if (strTemp.ToLower().EndsWith(strProgram)) { strTemp = strTemp.Substring(0, (strTemp.Length - strProgram.Length)); }
                    installPath = strTemp;
                }
                // The trailing backslash is added back only when the folder exists, so a stale
                // registered path is returned without one.
                if (Directory.Exists(installPath) && (!installPath.EndsWith("\\")))
                {
                    installPath += "\\";
                }
                // Reached only when no exception occurred, so an earlier failure never overwrites
                // the caller's value.
                strSEInstallationPath = installPath;
            }
            catch (Exception)
            {
                // Do nothing
            }
            strVersion = strFoundVersion;
        }

        /// <summary>
        /// Checks if PCB Collaboration is present and returns its related information: version and installation path.
        /// </summary>        
        /// <param name="strVersion">Set as an out parameter to return the executable version.</param>
        /// <param name="strPCBVersionFound">Set as an out parameter to return the Solid Edge version key of the PCB Collaboration found.</param>        
        public static void FindPCBCollaboration(ref string strVersion, ref string strPCBVersionFound)
        {
            string installPath = string.Empty;

            // Including SE2025 as well
            Dictionary<string, string> dctPCBInstallationProductCodes = new Dictionary<string, string>();
            // Keys are the version labels reported through strPCBVersionFound. Values are product
            // codes inserted into the Uninstall registry key name.
            dctPCBInstallationProductCodes.Add("SE2020", "4CED37AD-A90E-4E81-B6D6-8FF23E9F275F");
            dctPCBInstallationProductCodes.Add("SE2021", "23319594-9A25-4A70-89CB-A10B9BE803EA");
            dctPCBInstallationProductCodes.Add("SE2022", "78723875-5396-439E-87F1-0C71C3986DD2");
            dctPCBInstallationProductCodes.Add("SE2023", "270ED1C9-FDC6-42EE-8C28-77615E51B3D2");
            dctPCBInstallationProductCodes.Add("SE2024", "46C439E9-3427-4B43-A30F-22C3B29FC903");
            dctPCBInstallationProductCodes.Add("SE2025", "141CC716-4403-4A52-963E-B51591A9B49E");

            // Stays empty when no registered product code has the collaborator DLL on disk.
            strPCBVersionFound = "";
            string registryPath = "";
            // Iterate over all versions
            foreach (var entry in dctPCBInstallationProductCodes)
            {
                // The braces of the template stay around the code, e.g.
                // "...\\Uninstall\\{4CED37AD-A90E-4E81-B6D6-8FF23E9F275F}".
                registryPath = (@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{#ProductCode#}").Replace("#ProductCode#", entry.Value);
                try
                {
                    using RegistryKey thisPCBInstallationKey = Registry.LocalMachine.OpenSubKey(registryPath);
                    // A product code without an Uninstall key is simply skipped.
                    if (thisPCBInstallationKey != null)
                    {
                        object myValue = thisPCBInstallationKey.GetValue("InstallLocation");
                        installPath = myValue != null ? myValue.ToString() : "";
                        if (installPath.Length > 0)
                        {
                            string filePath = installPath;
                            if (!filePath.EndsWith("\\"))
                            {
                                filePath += "\\";
                            }
                            // A registry entry counts only if the DLL exists under its Program
                            // subfolder, e.g. "D:\\PCB" gives
                            // "D:\\PCB\\Program\\EDMDCollaborator.dll".
                            filePath += "Program\\EDMDCollaborator.dll";
                            if (File.Exists(filePath))
                            {                                
                                strPCBVersionFound = entry.Key;
                                // The first entry the loop reaches whose DLL exists wins, and
                                // later entries are not examined.
                                return;
                            }
                            else
                            {
                                strPCBVersionFound = "";
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // A registry access error is treated as "not installed" for this entry, and
                    // the loop goes on to the next one.
                    strPCBVersionFound = "";
                }
            }            
        }

        /// <summary>
        /// Checks if the user running the wrapper is an administrator.
        /// </summary>
        /// <returns>True if user is an administrator, false otherwise.</returns>
        public static bool IsAdministrator()
        {
            var ret_val = false;

            // First checks the current Windows token for the built-in Administrators role. The
            // directory lookup below runs only when this says no.
            ret_val = new WindowsPrincipal(WindowsIdentity.GetCurrent())
                .IsInRole(WindowsBuiltInRole.Administrator);
            if (ret_val == false)
            {
                try
                {
#pragma warning disable CA1416
                    // Queries the local machine's account store rather than a domain.
                    using (var context = new PrincipalContext(ContextType.Machine, null))
#pragma warning restore CA1416
                    {
                        UserPrincipal userPrincipal = UserPrincipal.Current;
                        // The group is looked up by the literal name "Administrators".
                        var groupPrincipal = GroupPrincipal.FindByIdentity(context, "Administrators");
                        // A user listed directly in the group is matched here, a member of a
                        // nested group by the loop below.
                        ret_val = userPrincipal.IsMemberOf(groupPrincipal);
                        // Walks only the group's direct members. Those whose exact runtime type is
                        // GroupPrincipal are tested as nested groups, one level deep.
                        var members = groupPrincipal.Members;
                        var enumerator = members.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            var member = enumerator.Current;
                            if (member.GetType() == typeof(GroupPrincipal))
                            {
                                GroupPrincipal subGroup = (GroupPrincipal)member;
                                if (userPrincipal.IsMemberOf(subGroup))
                                {
                                    ret_val = true;
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Ignore any error, we are not administrators
                }
            }
            // If an exception interrupts the lookup, ret_val keeps whatever it held at that
            // moment.
            return ret_val;
        }

        /// <summary>
        /// Checks if the install folder selected by the user is valid.
        /// </summary>
        /// <param name="strFolderName">Folder to install Solid Edge.</param>        
        /// <returns>True if install folder is valid, false otherwise.</returns>
        public static bool IsInstallFolderOK(string strFolderName)
        {
            bool bIsOK = false;
            // A null argument throws here, before any check, because nothing below catches it.
            strFolderName = strFolderName.Trim();
            if (strFolderName.Contains("~"))
            {
                StringBuilder pathBuilder = new StringBuilder(255);
                if (FolderUtils.GetLongPathName(strFolderName, pathBuilder, pathBuilder.Capacity) > 0)
                {
                    strFolderName = pathBuilder.ToString();
                }
            }
            // Requires a non-empty path with no invalid path characters that is rooted. Anything
            // else returns false without further checks.
            if (strFolderName.Length > 0 && strFolderName.LastIndexOfAny(Path.GetInvalidPathChars())==-1 && Path.IsPathRooted(strFolderName))
            {
                // Path not empty, and doesn't contain invalid path chars and is rooted... check dir root
                try
                {
                    string strDirName = Path.GetDirectoryName(strFolderName);
                    // The folder's parent must equal the text before the last backslash. "C:\\"
                    // fails because GetDirectoryName returns null and Equals then throws, and a
                    // path without a backslash fails because Substring gets length -1; both are
                    // caught as false.
                    string strDesiredDirName = strFolderName.Substring(0, strFolderName.LastIndexOf("\\"));
                    if (strDirName.Equals(strDesiredDirName))
                    {
                        bIsOK = true;
                    }
                    else
                    {
                        bIsOK = false;
                    }
                }
                catch
                {
                    bIsOK = false;
                }
                if(bIsOK)
                {
                    try
                    {
                        // Rejects paths that full-path expansion would rewrite. For example,
                        // "C:\\a\\..\\b" expands to "C:\\b", so it is not accepted.
                        if (Path.GetFullPath(strFolderName).Equals(strFolderName))
                        {
                            bIsOK = true;
                        }
                        else
                        {
                            bIsOK = false;
                        }
                    }
                    catch
                    {
                        bIsOK = false;
                    }
                    if(bIsOK)
                    {
                        try
                        {
                            // The drive or share root must currently exist, so an unmapped drive
                            // letter fails.
                            if (Directory.Exists(Path.GetPathRoot(strFolderName)))
                            {
                                bIsOK = true;
                            }
                            else
                            {
                                bIsOK = false;
                            }
                        }
                        catch
                        {
                            bIsOK = false;
                        }
                    }
                }
            }
            return bIsOK;
        }

        /// <summary>
        /// Returns the installation log file full path.
        /// </summary>
        /// <param name="iApp">Solid Edge application for which we provide the full path (1: nesting, 2: tech pubs).</param>        
        public static string GetAppInstallationLogfile(int iApp)
        {
            string strTempLogFile = String.Empty;
            // Log files live directly in the user's temp folder, with a backslash ensured before
            // the file name.
            strTempLogFile = Path.GetTempPath();
            if (!strTempLogFile.EndsWith("\\")) { strTempLogFile += "\\"; }
            // Maps the application number to a fixed log file name. Case 2 matches
            // INSTALLER_APP.TechPublications. Any other number leaves the temp folder itself as
            // the result.
            switch(iApp)
            {
                case 1:
                    strTempLogFile += @"SE2DNestingInstall.log";
                    break;
                case 2:
                    strTempLogFile += @"SETechPubInstall.log";
                    break;
                case 3:
                    strTempLogFile += @"SECAMProInstall.log";
                    break;
                case 4:
                    strTempLogFile += @"SEPCBInstall.log";
                    break;
                case 5:
                    strTempLogFile += @"SEFloEFDInstall.log";
                    break;
                case 6:
                    strTempLogFile += @"SETCAppBrokerInstall.log";
                    break;
                case 7:
                    strTempLogFile += @"SEDesignConfigInstall.log";
                    break;
            }
            // Deletes an existing log so the returned path names no file yet. For an unmapped
            // number the path is a directory, File.Exists is false, and nothing is deleted.
            if (File.Exists(strTempLogFile)) { File.Delete(strTempLogFile); }
            return strTempLogFile;
        }
    }

    /// <summary>
    /// Wrapper return codes.
    /// </summary>
    enum SEInstallerWrapperReturnCodes
    {
        SE_INSTALLATION_OK = 0,
        SE_USER_TERMINATION = 2322,
        SE_NOT_AN_ADMIN= 1925,
        SE_ANOTHER_VERSION_EXISTS = 1003,
        SE_SOLID_EDGE_NOT_PRESENT_OR_INCORRECT_VERSION = 1004
    };
}
