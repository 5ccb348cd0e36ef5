using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace SolidEdgeSLU
{
    /// <summary>
    /// Entry point of the helper. Its static state is shared with SLUProgress, whose worker thread
    /// fills thisSLUData during the first-activation and expired paths.
    /// </summary>
    internal class SolidEdgeSubscription
    {
        /// <summary>
        /// Also read by SLUProgress for its captions, so the resource file must be set before that
        /// form loads.
        /// </summary>
        public static ResourceClass m_ResourceObject = new ResourceClass();
        /// <summary>
        /// Empty means the title has not been loaded yet. It is read once, from whichever resource
        /// file is current at the first DisplayMessage call.
        /// </summary>
        static string strTitle = "";
        public static SLUData thisSLUData = new SLUData();
        public static SLUResponseData thisResponseData;

        #region Load string resource IDS
        /// <summary>
        /// IDs in the string table of the resource file named on the command line.
        /// IDS_SUB_DAYS_REMAINING is instead read from Jutil.drx; see DisplayMessage.
        /// </summary>
        public const int IDS_SUB_NO_INTERNET_CONNECTION = 5002;               // No Internet Connection!Restart Solid Edge
        public const int IDS_SUB_NO_SIEMENS_SERVER = 5003;                    // Server not responding.Restart Solid Edge
        public const int IDS_SUB_INVALID_CODE = 5004;                         //Unable to activate! Invalid Proxy Code
        public const int IDS_SUB_USER_ACCESS = 5005;                          // User access problem. Contact System administrator
        public const int IDS_SUB_EXPIRED = 5006;                              //License expired.
        public const int IDS_SUB_DAYS_REMAINING = 5007;                       // License days remaining
        public const int IDS_SUB_UNABLE_TO_GET_LICENSE = 5008;                // Can't get license. Internal Server error
        public const int IDS_SUB_CODE_ALREADY_USED = 5009;                    //The proxy code has expired, already been used or is not recognized. Please try again or contact your local reseller.
        public const int IDS_SUB_UNDER_REVIEW = 5012;                         //This sales order is currently under review
        public const int IDS_MSG_SOLIDEDGE = 5014;                            // Solid Edge
        public const int IDS_MSG_TITLE_PRODUCT_ACTIVIATION = 5015;            // Solid Edge Product Activation
        public const int IDS_MSG_PRODUCT_ACTIVIATION = 5016;                  // Solid Edge Product Activation message
        public const int IDS_MSG_CANCEL = 5017;                               // Solid Edge Cancel
        #endregion

        static void Main(string[] args)
        {
            SolidEdgeSLULog.InitiateLog();

            // The arguments are rejoined with single spaces so CollectCommandLineArguments parses
            // one string. The original spacing and quoting are not kept.
            string strCmdLine = args[0];
            string strFolder, strFileName;
            long intRequired;
            string appFolder;

            if (args.Length > 1)
            {
                for (int i = 1; i < args.Length; i++)
                {
                    strCmdLine = strCmdLine + " " + args[i];
                }
            }
            SolidEdgeSLULog.WriteLog("Cmd args:" + strCmdLine);
            StringBuilder strPrefFolder = new StringBuilder(1024);

            strFolder = "";
            strFileName = "";
            intRequired = 0;
            appFolder = "";

            // Ends with a backslash because later paths are built by plain concatenation, e.g.
            // "ResDlls\\0009\\Jutil.drx".
            appFolder = Path.GetDirectoryName(Application.ExecutablePath);
            if (!appFolder.EndsWith("\\"))
            {
                appFolder = appFolder + "\\";
            }
            thisSLUData.strProgramFolder = appFolder;
            // The buffer holds 1024 characters. If the folder it returns does not exist, including
            // an empty result, the license file goes next to the executable instead.
            int returnCode = SELK.SELicensorGetPreferencesFolder(strPrefFolder, strPrefFolder.Capacity, out intRequired);
            strFolder = strPrefFolder.ToString();
            strFileName = "SELicense.lic";
            if (Directory.Exists(strFolder))
            {
                if (!strFolder.EndsWith("\\"))
                {
                    strFolder = strFolder + "\\";
                }
                thisSLUData.strFileName = strFolder + strFileName;
            }
            else
            {
                if (!thisSLUData.strProgramFolder.EndsWith("\\"))
                {
                    thisSLUData.strProgramFolder = thisSLUData.strProgramFolder + "\\";
                }
                thisSLUData.strFileName = thisSLUData.strProgramFolder + strFileName;
            }
            
            thisSLUData.strPRD = Utilities.GetProductFamily(appFolder);

            Utilities.CollectCommandLineArguments(strCmdLine, thisSLUData);
            
            if (File.Exists(thisSLUData.strResourceFile))
            {
                m_ResourceObject.ResourceFile(thisSLUData.strResourceFile);
            }
            // The progress window appears only for first activation or an already expired license
            // (days < 0). Otherwise the request runs here with no window. Application.Run returns
            // once the form closes.
            if (thisSLUData.bFirstTimeActivation || thisSLUData.intDaysTillExpire < 0)
            {
                Application.Run(new SLUProgress());
            }
            else
            {
                Utilities.GetLicenseFromCALLAVIKWebSite(thisSLUData);
            }
            // With no connection, a warning shows only for 0–4 days left on a renewal, or for days
            // == -1 or first activation. Other negative values end silently. The early return also
            // skips ReportProcessStatus.
            if (thisSLUData.strResponse.Equals("NO_INTERNET"))
            {
                if (thisSLUData.intDaysTillExpire >= 0 && thisSLUData.intDaysTillExpire < 5 && !thisSLUData.bFirstTimeActivation)
                {
                    SolidEdgeSLULog.WriteLog("Display Days remaining message");
                    DisplayMessage(IDS_SUB_DAYS_REMAINING, thisSLUData.intDaysTillExpire);       // License days remaining
                }
                else if (thisSLUData.intDaysTillExpire == -1 || thisSLUData.bFirstTimeActivation)
                {
                    SolidEdgeSLULog.WriteLog("Display No internet message");
                    DisplayMessage(IDS_SUB_NO_INTERNET_CONNECTION);    // No Internet Connection
                }
                return;
            }
            Utilities.ProcessAndValidateResponseStream(thisSLUData, out thisResponseData);
            // All four checks must hold: version "1.0", code not "error", message "complete" (all
            // case-insensitive), and bValidData. Anything else takes the failure branch below.
            if (thisResponseData.strVersion.ToLower().Equals("1.0") &&
                !thisResponseData.strCode.ToLower().Equals(("Error").ToLower()) &&
                thisResponseData.strMessage.ToLower().Equals("Complete".ToLower()) && thisResponseData.bValidData)
            {
                SolidEdgeSLULog.WriteLog("Response parameters are valid");
                Boolean bLicenseSuccessfullyWritten = false;
                StreamWriter sw = null;
                try
                {
                    SolidEdgeSLULog.WriteLog("Write License file - Begin:" + thisSLUData.strFileName);
                    // A read-only license file would make StreamWriter throw
                    // UnauthorizedAccessException, so the flag is cleared first.
                    if (File.Exists(thisSLUData.strFileName))
                    {
                        FileAttributes attrs;
                        // Get existing file attributes.
                        attrs = File.GetAttributes(thisSLUData.strFileName);
                        if ((attrs & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        {
                            // Remove the read-only attribute.
                            // Use bitwise AND to remove only the read-only attribute
                            // and preserve other attributes.
                            File.SetAttributes(thisSLUData.strFileName, attrs & ~FileAttributes.ReadOnly);
                        }
                    }
                    // Overwrites any existing file, since append is false, and writes UTF-8
                    // without a BOM.
                    sw = new StreamWriter(thisSLUData.strFileName);
                    sw.Write(thisResponseData.strData);
                    bLicenseSuccessfullyWritten = true;
                    SolidEdgeSLULog.WriteLog("Write License file - End");
                }
                catch (Exception ex)
                {
                    // Any write error shows as a user access problem. bLicenseSuccessfullyWritten
                    // stays false, so intProcessStatus is left unchanged.
                    SolidEdgeSLULog.WriteLog("Can't write license file: " + ex.ToString());
                    DisplayMessage(IDS_SUB_USER_ACCESS);       // User access problem
                }
                finally
                {
                    if (sw != null)
                    {
                        sw.Close();
                    }
                }

                if (bLicenseSuccessfullyWritten)
                {
                    // Set as soon as the file is written, before the validity check.
                    // ReportProcessStatus therefore sends 1 even when the license is then reported
                    // as expired.
                    thisSLUData.intProcessStatus = 1;
                    // The license is checked and the variable updated only when expired, or when
                    // days == 0 with a non-empty ID. A renewal with days left just replaces the
                    // file silently.
                    if (thisSLUData.intDaysTillExpire < 0 || (thisSLUData.intDaysTillExpire == 0 && thisSLUData.strID != ""))
                    {
                        SolidEdgeSLULog.WriteLog("Check license and Launch Soild Edge");
                        if (Utilities.IsDownloadedLicenseValid(thisSLUData.strFileName, thisSLUData.strPVR))
                        {
                            SolidEdgeSLULog.WriteLog("License is valid");
                            string strEnvVar = "";
                            string strValue = "";

                            strEnvVar = Utilities.GetProductLicenseEnvironmentVariable(appFolder);
                            SolidEdgeSLULog.WriteLog("LicenseEnvironmentVariable:" + strEnvVar);
                            strValue = Environment.GetEnvironmentVariable(strEnvVar);
                            SolidEdgeSLULog.WriteLog("LicenseEnvironmentVariable Existing Value:" + strValue);
                            SolidEdgeSLULog.WriteLog("LicenseEnvironmentVariable New Value:" + thisSLUData.strFileName);
                            try
                            {
                                // The machine variable is written only when unset or different,
                                // ignoring case. Writing at Machine scope needs administrator
                                // rights. Any exception is discarded and the success message still
                                // shows.
                                if (strValue == null || strValue.Length == 0 ||
                                    thisSLUData.strFileName.Length == 0 ||
                                    !strValue.Equals(thisSLUData.strFileName, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    Environment.SetEnvironmentVariable(strEnvVar, thisSLUData.strFileName, EnvironmentVariableTarget.Machine);
                                    SolidEdgeSLULog.WriteLog("LicenseEnvironmentVariable Updated :" + thisSLUData.strFileName);
                                }
                            }
                            catch (Exception)
                            {

                            }
                            // 0 selects the fixed English success text instead of a resource
                            // string.
                            DisplayMessage(0);
                        }
                        else
                        {
                            SolidEdgeSLULog.WriteLog("License is not valid. Display Expired message");
                            DisplayMessage(IDS_SUB_EXPIRED);       // License Expired
                        }
                    }
                }
            }
            else
            {
                // Stays 0 when strSysCode is missing or not a number, which leads to the generic
                // "can't get license" message.
                int intSysCode = 0;
                SolidEdgeSLULog.WriteLog("Response parameters are invalid");
                thisSLUData.intProcessStatus = 0;
                // Server codes are told apart only when days == 0. Expired shows the expired text,
                // 1–4 days shows days remaining, and 5 or more shows nothing but is still logged
                // and reported with status 0.
                if (thisSLUData.intDaysTillExpire == 0)
                {
                    try
                    {
                        intSysCode = Convert.ToInt32(thisResponseData.strSysCode);
                    }
                    catch
                    {
                    }
                    if (intSysCode == 101201)
                    {
                        DisplayMessage(IDS_SUB_CODE_ALREADY_USED);       // The proxy code has expired or is not recognized
                    }
                    else if(intSysCode == 101205)
                    {
                        DisplayMessage(IDS_SUB_UNDER_REVIEW);
                    }
                    else
                    {
                        DisplayMessage(IDS_SUB_UNABLE_TO_GET_LICENSE);       // Can't get license
                    }
                }
                else if (thisSLUData.intDaysTillExpire < 0)
                {
                    DisplayMessage(IDS_SUB_EXPIRED);       // License Expired
                }
                else if (thisSLUData.intDaysTillExpire < 5)
                {
                    DisplayMessage(IDS_SUB_DAYS_REMAINING, thisSLUData.intDaysTillExpire);       // License days remaining
                }

                //for LOG
                SolidEdgeSLULog.WriteLog("Solid Edge SLU Error log");
                SolidEdgeSLULog.WriteLog("  ***Input Data***");
                SolidEdgeSLULog.WriteLog("Request Params: " + thisSLUData.strRequestParam);
                SolidEdgeSLULog.WriteLog("strURL: " + thisSLUData.strURL);
                SolidEdgeSLULog.WriteLog("  ***Response Data***");
                SolidEdgeSLULog.WriteLog("Version:\t\t" + thisResponseData.strVersion);
                SolidEdgeSLULog.WriteLog("Code:\t\t" + thisResponseData.strCode);
                SolidEdgeSLULog.WriteLog("Message Text:\t" + thisResponseData.strMessage);
                SolidEdgeSLULog.WriteLog("Sys Msg code:\t" + thisResponseData.strSysCode);
                SolidEdgeSLULog.WriteLog("Data:\t\t" + thisResponseData.strData);
            }
            // Reached on both the valid and invalid response paths; only the no-internet path
            // returns before this.
            Utilities.ReportProcessStatus(thisSLUData);
        }
        /// <summary>
        /// Shows a warning box. MessageID 0 means success, and NumDaysToExpire replaces "%d" in the
        /// text.
        /// </summary>
        static void DisplayMessage(int MessageID, int NumDaysToExpire = 0)
        {
            string strMsg = "";
            if (strTitle.Length <= 0)
            {
                m_ResourceObject.GetResourceStringFromID(IDS_MSG_TITLE_PRODUCT_ACTIVIATION, out strTitle);
            }
            if (MessageID == 0)
            {
                strMsg = "Product installation completed successfully.";
            }
            else
            {
                // Load string from Solid Edge Error Resource file
                if (MessageID == IDS_SUB_DAYS_REMAINING)
                {
                    // This text lives in a separate resource DLL. The handle is cleared so the
                    // next lookup loads that file, then restored so later lookups use the
                    // command-line resource file again. If Jutil.drx is missing, the current
                    // handle is used.
                    string strName = thisSLUData.strProgramFolder + "ResDlls\\0009\\Jutil.drx";
                    if (File.Exists(strName))
                    {
                        m_ResourceObject.ClearResourceHandle();
                        m_ResourceObject.ResourceFile(strName);
                    }
                    m_ResourceObject.GetResourceStringFromID(MessageID, out strMsg);
                    m_ResourceObject.ClearResourceHandle();
                    m_ResourceObject.ResourceFile(thisSLUData.strResourceFile);
                }
                else
                {
                    m_ResourceObject.GetResourceStringFromID(MessageID, out strMsg);
                }
            }
            // Every "%d" is replaced. For example, "%d days remaining" with 3 gives "3 days
            // remaining". No other format specifiers are handled.
            if (strMsg.Contains("%d"))
            {
                strMsg = strMsg.Replace("%d", NumDaysToExpire.ToString());
            }
            MessageBox.Show(strMsg, strTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    };

    // Resource Class
    class ResourceClass
    {
        /// <summary>
        /// Wraps LoadLibrary and LoadString. The handle and path are static, so every instance
        /// shares one resource file.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        static extern IntPtr LoadLibrary(string filename);

        [System.Runtime.InteropServices.DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        static extern bool FreeLibrary(IntPtr lib);

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        static extern int LoadString(IntPtr hInstance, int uID, StringBuilder lpBuffer, int nBufferMax);
        static IntPtr m_ResourceHandle;
        static string m_strResourceFile;

        #region Public functions

        /// <summary>
        /// Only records the path. The library loads on the next lookup, and only if the handle has
        /// been cleared, so switching files needs ClearResourceHandle first.
        /// </summary>
        public void ResourceFile(string strInValue)
        {
            m_strResourceFile = strInValue;
        }
        #endregion
        #region Private  functions
        /// <summary>
        /// Loads the library on first use and caches the handle for later lookups.
        /// </summary>
        private IntPtr GetStringResourceHandle()
        {
            IntPtr ptrLib = IntPtr.Zero;
            if (IntPtr.Zero != m_ResourceHandle)
            {
                ptrLib = m_ResourceHandle;
            }
            else
            {
                m_ResourceHandle = LoadLibrary(m_strResourceFile);
                ptrLib = m_ResourceHandle;
            }
            return ptrLib;
        }
        #endregion

        #region Public functions
        /// <summary>
        /// Returns the character count from LoadString, which is 0 when the ID is not found.
        /// </summary>
        public int GetResourceStringFromID(int intResID, out string strResString)
        {
            int Count = 0;
            strResString = "";
            if (IntPtr.Zero == m_ResourceHandle)
            {
                GetStringResourceHandle();
            }
            // One 1024-character chunk: Mono copies a native string back into only the last chunk
            // of a StringBuilder grown from the default 16.
            StringBuilder sbResult = new StringBuilder(1024);
            sbResult.Length = 1024;
            try
            {
                Count = LoadString(m_ResourceHandle, intResID, sbResult, 1024);
            }
            catch (Exception)
            {
            }
            strResString = sbResult.ToString();
            return Count;
        }
        /// <summary>
        /// After this, the next lookup calls LoadLibrary on the current path again.
        /// </summary>
        public void ClearResourceHandle()
        {
            m_ResourceHandle = IntPtr.Zero;
        }

        #endregion
    }

    public class SELK
    {
        /// <summary>
        /// The caller passes a 1024-character buffer together with its capacity.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("jutil3.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int SELicensorGetPreferencesFolder(StringBuilder strPrefFolder, long intMaxSize, out long intRequired);
        [System.Runtime.InteropServices.DllImport("kernel32", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern int GetPrivateProfileString(string section, string key, string defaultValue, StringBuilder value, int size, string filePath);
    };

    /// <summary>
    /// Request settings and results shared between Main, SLUProgress and Utilities. The request
    /// templates separate fields with "||" and mark values as "#NAME#".
    /// </summary>
    class SLUData
    {
        public const string NO_INTERNET = "NO_INTERNET";
        public const string ACTION_GL = "ACTION=SLU_GL";
        public const string ACTION_DL = "ACTION=SLU_DL";
        public const string ACTION_RH = "ACTION=SLU_RH";
        public const string PARAM_REQUEST = "REQUEST=";
        public const string GL_PARAMS = "ID:=#ID#||MN:=#MN#||SYSN:=#SYSN#||PRD:=#PRD#||PVR:=#PVR#||UVR:=#UVR#||TM:=#TM#||";
        public const string DL_PARAMS = "INST:=#INST#||SYSN:=#SYSN#||PRD:=#PRD#||PVR:=#PVR#||UVR:=#UVR#||TM:=#TM#||";
        public const string RH_PARAMS = "INST:=#INST#||PRD:=#PRD#||SYSN:=#SYSN#||PVR:=#PVR#||RPKY:=INSTALLCOMPLETE||RPVL:=#RPSTATUS#||UVR:=#UVR#||TM:=#TM#||";
        public const string TEST_URL = "https://cst.license-service.example/LicenseService/V1/WS?";
        public const string BASE_URL = "https://cs.license-service.example/LicenseService/V1/WS?";
        public string strID = "";
        public string strMN = "";
        public string strSYSN = "";
        public string strPRD = "SE";
        public string strPVR = "";
        public string strUVR = "1.0";
        public string strTM = "";
        public string strINST = "";
        public string strFileName = "";
        public string strProgramFolder = "";
        public string strResourceFile = "";
        /// <summary>
        /// Main treats values below 0 as expired, 0 as its own case, and 1–4 as close to expiry.
        /// </summary>
        public int intDaysTillExpire;
        public bool bFirstTimeActivation;
        /// <summary>
        /// 1 once the license file is written, 0 after an invalid response.
        /// </summary>
        public int intProcessStatus;
        public string strURL = "";
        public string strRequestParam = "";
        public string strResponse = "";
        public string strProgress = "";
    };

    struct SLUResponseData
    {
        public string strVersion;
        public string strCode;
        public string strSysCode;
        public string strMessage;
        public string strData;
        public string strChecksum;
        public bool bValidData;

        /// <summary>
        /// Struct string fields default to null, and Main calls ToLower on them, so they are set to
        /// empty strings here.
        /// </summary>
        public void Initialize()
        {
            strVersion = "";
            strCode = "";
            strSysCode = "";
            strMessage = "";
            strData = "";
            strChecksum = "";
            bValidData = false;
        }
    };
}
