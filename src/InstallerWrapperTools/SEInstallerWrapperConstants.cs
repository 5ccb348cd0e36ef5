/// <summary>
/// Constants used in Solid Edge Installation Wrapper
/// </summary>
using System;
using System.Linq;
using System.Threading;
using System.ComponentModel;

namespace InstallerWrapperTools
{
    /// <summary>
    /// Constants used in Solid Edge Installation Wrapper.
    /// </summary>
    public class SEInstallerWrapperConstants
    {
        /// <summary>
        /// Executable folder to start search from
        /// </summary>
        public static string SE_INST_WRAP_EXEC_FOLDER = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Solid Edge Product License file.
        /// </summary>
        public static string SE_LICENSE_FILE = "";
        /// <summary>
        /// Solid Edge product Installation Executable file name.
        /// </summary>
        public static string SE_PRODUCT_INSTALL_EXE = "";
        /// <summary>
        /// Solid Edge product Installation MSI file name.
        /// </summary>
        public static string SE_PRODUCT_INSTALL_MSI = "";
        /// <summary>
        /// Current Two letter OS Language (e.g. "en")
        /// </summary>
        public static string SE_TWO_LETTER_LANGUAGE_CODE = Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
        /// <summary>
        /// Default Current Culture name (e.g. "en-US").
        /// </summary>
        public static string SE_LANGUAGE_CURRENT_CULTURE = Thread.CurrentThread.CurrentCulture.Name;
        /// <summary>
        /// Default Installation Folder key defined for the product in file SEInstallCommon.txt (e.g. "@PROGRAMFILES@\\Siemens\\Solid Edge 2019" for SE2019)".
        /// </summary>
        public static string SE_DEFAULT_INSTALL_FOLDER = "";
        /// <summary>
        /// Default Installation Location  (e.g. "C:\\Program Files\\Siemens\\Solid Edge 2019").
        /// </summary>
        public static string SE_DEFAULT_INSTALL_LOCATION = "";
        /// <summary>
        /// 64-bit System Environment Variable (e.g. "SPLM_LICENSE_SERVER_64").
        /// </summary>
        public static string SE_LICENSE_ENV_VARIABLE = "";
        /// <summary>
        /// Preferred Solid Edge version.
        /// </summary>
        public static string SE_PREFERRED_SE_VERSION = "225";
        /// <summary>
        /// Default PLM Licence Server Installation Folder key defined for the product in file SEInstallCommon.txt) (e.g. "License Server" for SE2019).
        /// </summary>        
        public static string SE_PLM_LICENSE_SERVER_INSTALL_FOLDER = "License Server";
        /// <summary>
        /// Default PLM Licence Server Installation Location (e.g. "C:\\Program Files\\Siemens\\License Server").
        /// </summary>
        public static string SE_PLM_LICENSE_SERVER_INSTALL_LOCATION = "";
        /// <summary>
        /// Currently active form to know on which to redirect OnASyncCancel.
        /// </summary>
        public static int SE_ACTIVE_FORM = 0;
        /// <summary>
        /// Applications whose installation log GetAppInstallationLogfile names.
        /// </summary>
        public enum INSTALLER_APP
        {
            TechPublications = 2
        }
    }

    /// <summary>
    /// Values of SE_ACTIVE_FORM for the wrapper's main forms (the progress window sets 2).
    /// </summary>
    public static class EnumInstallerType
    {
        public const int SOLID_EDGE_TECH_PUB = 1;
    }
}
