/*
 * Runs the license request exchange. CollectCommandLineArguments fills a shared SLUData from a
 * ';'-separated argument string, and PrepareURLFromIncomingParameters builds a service URL whose
 * parameters EncryptString DES-encrypts. GetLicenseFromCALLAVIKWebSite fetches that URL into
 * strResponse, and ProcessAndValidateResponseStream splits the tagged reply and checks its MD5
 * checksum. IsDownloadedLicenseValid checks a license file's feature and HOSTID lines against the
 * product version, daemon and expiration dates, and ReportProcessStatus sends a status report the
 * same way. INI helpers read product settings, InitiateSolidEdge starts edge.exe, and every step
 * logs through SolidEdgeSLULog.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;  //For DLLImport - Used to launch Solid Edge on completion of license download.

using System.IO; // For reading license file to parse sold to id.
using System.Net; //For WebRequest.
using System.Net.Security;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Globalization; // For Date comparison of feature expiration date.
using System.Security.Cryptography;  //For encrypting the sent data.
using System.Management;
using System.Web;
using System.Windows.Forms;

namespace SolidEdgeSLU
{
    internal class Utilities
    {
        /// <summary>
        /// Passphrase from which EncryptString derives its DES key and IV; changing it,
        /// intIterationCount or saltIV changes every encrypted REQUEST value sent.
        /// </summary>
        private const string strPassword = "PASSPHRASE-PLACEHOLDER";
        private const int intIterationCount = 19;
        /// <summary>
        /// Markers matched against license file lines. FEATURE and INCREMENT begin the lines that
        /// IsDownloadedLicenseValid checks, and the HOSTID pair is tested on any line. server_id
        /// and VENDOR_STRING= drive ReadSoldToIDFromLicenseFile.
        /// </summary>
        public const string LICENSE_START_FEATURE = "FEATURE";
        public const string LICENSE_START_INCREMENT = "INCREMENT";
        public const string LICENSE_FEATURE_SERVER_ID = "server_id";
        public const string LICENSE_VENDOR_STRING = "VENDOR_STRING=";
        public const string LICENSE_HOSTID = "HOSTID=";
        public const string LICENSE_COMPOSITE2 = "COMPOSITE2=";
        /// <summary>
        /// INI file name, appended to the folder passed to GetProductFamily and
        /// GetProductLicenseEnvironmentVariable.
        /// </summary>
        public const string SELK_INI_FILE = "SELicense.ini";

        /// <summary>
        /// Salt for the key derivation. Together with the fixed passphrase and iteration count, it
        /// makes the key and IV identical on every EncryptString call, so equal plaintexts give
        /// equal ciphertexts.
        /// </summary>
        private static byte[] saltIV = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0 };

        /// <summary>
        /// Declared with the default ANSI character set; InitiateSolidEdge is its only caller here,
        /// together with CloseHandle.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "CreateProcess")]
        private static extern bool CreateProcess(string lpApplicationName, string lpCommandLine, IntPtr lpProcessAttributes, IntPtr lpThreadAttributes, bool bInheritHandles, uint dwCreationFlags, IntPtr lpEnvironment, string lpCurrentDirectory, ref STARTUPINFO lpStartupInfo, out PROCESS_INFORMATION lpProcessInformation);

        [DllImport("kernel32.dll", EntryPoint = "CloseHandle")]
        private static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// Fields follow the Win32 PROCESS_INFORMATION layout in order and are filled by
        /// CreateProcess through the out parameter, so reordering or retyping them breaks
        /// marshaling.
        /// </summary>
        public struct PROCESS_INFORMATION
        {
            public IntPtr hProcess;
            public IntPtr hThread;
            public uint dwProcessId;
            public uint dwThreadId;
        }

        /// <summary>
        /// Passed by ref to CreateProcess; field order and types must match the Win32 STARTUPINFO
        /// layout for marshaling to line up.
        /// </summary>
        public struct STARTUPINFO
        {
            public uint cb;
            public string lpReserved;
            public string lpDesktop;
            public string lpTitle;
            public uint dwX;
            public uint dwY;
            public uint dwXSize;
            public uint dwYSize;
            public uint dwXCountChars;
            public uint dwYCountChars;
            public uint dwFillAttribute;
            public uint dwFlags;
            public short wShowWindow;
            public short cbReserved2;
            public IntPtr lpReserved2;
            public IntPtr hStdInput;
            public IntPtr hStdOutput;
            public IntPtr hStdError;
        }

        /// <summary>
        /// Accepts the server certificate only when the TLS layer reported no chain, name or
        /// availability errors; it is registered before each request below.
        /// </summary>
        public static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Returns true only if Windows reports a network and at least one adapter's WMI
        /// NetConnectionStatus is 2, the Connected state. Any WMI failure leaves the result false.
        /// </summary>
        public static bool IsNetworkConnected()
        {
            bool bConnected = SystemInformation.Network;
            if (bConnected)
            {
                // Reset so that the WMI check alone decides; an adapter list with no connected
                // entry, or an exception, returns false.
                bConnected = false;
                try
                {
                    ManagementObjectSearcher oSearcher = new ManagementObjectSearcher("SELECT NetConnectionStatus FROM Win32_NetworkAdapter");
                    foreach (ManagementObject oAdapter in oSearcher.Get())
                    {
                        if (oAdapter["NetConnectionStatus"] != null)
                        {
                            if (Convert.ToInt32(oAdapter["NetConnectionStatus"]).Equals(2))
                            {
                                bConnected = true;
                                break;
                            }
                        }
                    }
                    oSearcher.Dispose();
                }
                catch (Exception)
                {
                }
            }
            return bConnected;
        }

        /// <summary>
        /// Picks the service host by whether the file SolidEdgeSLU.gotest sits in strProgramFolder,
        /// which must already end with a backslash; CollectCommandLineArguments ensures this. One
        /// of three templates is chosen: report-home first, then first-time activation, otherwise
        /// license download. Each #NAME# placeholder is replaced by an SLUData field, and a null
        /// field removes the placeholder. Example: strINST "12345" turns "INST:=#INST#||" into
        /// "INST:=12345||".
        /// </summary>
        private static void PrepareURLFromIncomingParameters(SLUData thisSLUData, bool bReportHomeURL)
        {
            String strParams = "";
            String strEncrypted = "";
            String strURL = "";
            SolidEdgeSLULog.WriteLog("***Begin PrepareURLFromIncomingParameters");
            if (File.Exists(thisSLUData.strProgramFolder + "SolidEdgeSLU.gotest"))
            {
                strURL = "https://cst.license-service.example/LicenseService/V1/WS?";
            }
            else
            {
                strURL = "https://cs.license-service.example/LicenseService/V1/WS?";
            }

            if (bReportHomeURL)
            {
                strParams = "INST:=#INST#||PRD:=#PRD#||SYSN:=#SYSN#||PVR:=#PVR#||RPKY:=INSTALLCOMPLETE||RPVL:=#RPSTATUS#||UVR:=#UVR#||TM:=#TM#||";
                strParams = strParams.Replace("#INST#", thisSLUData.strINST);
                strParams = strParams.Replace("#SYSN#", thisSLUData.strSYSN);
                strParams = strParams.Replace("#PRD#", thisSLUData.strPRD);
                strParams = strParams.Replace("#PVR#", thisSLUData.strPVR);
                strParams = strParams.Replace("#RPSTATUS#", Convert.ToString(thisSLUData.intProcessStatus));
                strParams = strParams.Replace("#UVR#", thisSLUData.strUVR);
                strParams = strParams.Replace("#TM#", thisSLUData.strTM);
                strURL = strURL + "ACTION=SLU_RH";
            }
            else if (thisSLUData.bFirstTimeActivation)
            {
                strParams = "ID:=#ID#||MN:=#MN#||SYSN:=#SYSN#||PRD:=#PRD#||PVR:=#PVR#||UVR:=#UVR#||TM:=#TM#||";
                strParams = strParams.Replace("#ID#", thisSLUData.strID);
                strParams = strParams.Replace("#MN#", thisSLUData.strMN);
                strParams = strParams.Replace("#SYSN#", thisSLUData.strSYSN);
                strParams = strParams.Replace("#PRD#", thisSLUData.strPRD);
                strParams = strParams.Replace("#PVR#", thisSLUData.strPVR);
                strParams = strParams.Replace("#UVR#", thisSLUData.strUVR);
                strParams = strParams.Replace("#TM#", thisSLUData.strTM);
                strURL = strURL + "ACTION=SLU_GL";
            }
            else
            {
                strParams = "INST:=#INST#||SYSN:=#SYSN#||PRD:=#PRD#||PVR:=#PVR#||UVR:=#UVR#||TM:=#TM#||";
                strParams = strParams.Replace("#INST#", thisSLUData.strINST);
                strParams = strParams.Replace("#SYSN#", thisSLUData.strSYSN);
                strParams = strParams.Replace("#PRD#", thisSLUData.strPRD);
                strParams = strParams.Replace("#PVR#", thisSLUData.strPVR);
                strParams = strParams.Replace("#UVR#", thisSLUData.strUVR);
                strParams = strParams.Replace("#TM#", thisSLUData.strTM);
                strURL = strURL + "ACTION=SLU_DL";
            }

            // The plain parameter string is kept for WriteLogFile before encryption. The URL ends
            // as ACTION=SLU_RH, SLU_GL or SLU_DL, followed by &REQUEST= and the URL-encoded
            // ciphertext.
            thisSLUData.strRequestParam = strParams;
            EncryptString(strParams, out strEncrypted);
            strURL = strURL + "&REQUEST=" + strEncrypted;
            SolidEdgeSLULog.WriteLog("Generated URL: " + strURL);
            thisSLUData.strURL = strURL;
            SolidEdgeSLULog.WriteLog("***End PrepareURLFromIncomingParameters");
        }

        /// <summary>
        /// Returns true once a response body has been read, even if the retry also ended with a
        /// non-OK status. Without a network it returns false and stores NO_INTERNET; on an
        /// exception it stores an empty response. strURL is rebuilt from SLUData on every call.
        /// </summary>
        public static bool GetLicenseFromCALLAVIKWebSite(SLUData thisSLUData)
        {
            bool bSuccess = false;
            String strResponse = "";
            SolidEdgeSLULog.WriteLog("***Begin GetLicenseFromCALLAVIKWebSite");
            SolidEdgeSLULog.WriteLog("Checking Network connection");
            if (!IsNetworkConnected())
            {
                SolidEdgeSLULog.WriteLog("No Network connection");
                bSuccess = false;
                strResponse = "NO_INTERNET";
            }
            else
            {
                SolidEdgeSLULog.WriteLog("Network Connection OK");
                PrepareURLFromIncomingParameters(thisSLUData, false);
                // Both settings are process-wide and affect every later HttpWebRequest; the +=
                // adds the callback again on each call.
                ServicePointManager.ServerCertificateValidationCallback += new RemoteCertificateValidationCallback(ValidateServerCertificate);
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                try
                {
                    HttpWebRequest oRequest = (HttpWebRequest)WebRequest.Create(thisSLUData.strURL);
                    SolidEdgeSLULog.WriteLog("Web request created");
                    // 300000 ms is five minutes; the retry below doubles it to ten.
                    oRequest.Timeout = 300000;
                    SolidEdgeSLULog.WriteLog("Timeout set");
                    HttpStatusCode oStatusCode;
                    HttpWebResponse oResponse = (HttpWebResponse)oRequest.GetResponse();
                    SolidEdgeSLULog.WriteLog("Got Response Object");
                    oStatusCode = oResponse.StatusCode;
                    // GetResponse throws a WebException for error statuses, which lands in the
                    // catch, so this branch only sees non-OK statuses that return without an
                    // exception.
                    if (HttpStatusCode.OK != oStatusCode)
                    {
                        SolidEdgeSLULog.WriteLog("GetResponse failed with code: " + oStatusCode.ToString());
                        // The first response is closed before the same URL is tried once more;
                        // whatever the second status is, its body is read below.
                        oResponse.Close();
                        SolidEdgeSLULog.WriteLog("Give it a second try: ");
                        HttpWebRequest oSecondRequest = (HttpWebRequest)WebRequest.Create(thisSLUData.strURL);
                        SolidEdgeSLULog.WriteLog("Second - Web request created");
                        oSecondRequest.Timeout = 600000;
                        SolidEdgeSLULog.WriteLog("Second - Timeout increased to 10 minutes");
                        oResponse = (HttpWebResponse)oSecondRequest.GetResponse();
                        SolidEdgeSLULog.WriteLog("Second - Got Response Object");
                        oStatusCode = oResponse.StatusCode;
                        if (HttpStatusCode.OK != oStatusCode)
                        {
                            SolidEdgeSLULog.WriteLog("Second - GetResponse failed with code: " + oStatusCode.ToString());
                        }
                    }

                    Stream oResponseStream = oResponse.GetResponseStream();
                    SolidEdgeSLULog.WriteLog("Got Response Stream");
                    byte[] buffer = new byte[8192];
                    StringBuilder oBuilder = new StringBuilder();
                    String strChunk = null;
                    int iCount = 0;
                    // Reads 8 KB chunks until Read returns 0. ASCII decoding is per byte, so chunk
                    // boundaries cannot split a character, and bytes above 127 become '?'.
                    do
                    {
                        iCount = oResponseStream.Read(buffer, 0, buffer.Length);
                        if (iCount != 0)
                        {
                            strChunk = Encoding.ASCII.GetString(buffer, 0, iCount);
                            oBuilder.Append(strChunk);
                        }
                    } while (iCount > 0);

                    strResponse = oBuilder.ToString();
                    bSuccess = true;
                    SolidEdgeSLULog.WriteLog("Response Stream: " + strResponse);
                }
                catch (Exception ex)
                {
                    SolidEdgeSLULog.WriteLog("Read Response Stream Exception: " + ex.ToString());
                }
            }
            thisSLUData.strResponse = strResponse;
            SolidEdgeSLULog.WriteLog("***End GetLicenseFromCALLAVIKWebSite");
            return bSuccess;
        }

        /// <summary>
        /// Derives a fresh key and IV on each call (one 16-byte segment, 19 MD5 rounds) and
        /// DES-encrypts the UTF-8 text with the provider's default padding. The result is
        /// Base64-encoded and then URL-encoded so that '+', '/' and '=' survive in a query string.
        /// Example: 10 UTF-8 bytes pad to 16, giving 24 Base64 characters ending in "==", which
        /// become "%3d%3d".
        /// </summary>
        public static void EncryptString(string strReadable, out string strEncrypted)
        {
            String strBase64 = "";
            strEncrypted = "";
            SolidEdgeSLU.Cryptography.PKCSKeyGenerator oKeyGenerator = new SolidEdgeSLU.Cryptography.PKCSKeyGenerator(strPassword, saltIV, intIterationCount, 1);
            byte[] readableBytes = Encoding.UTF8.GetBytes(strReadable);
            strBase64 = Convert.ToBase64String(oKeyGenerator.Encryptor.TransformFinalBlock(readableBytes, 0, readableBytes.Length));
            strEncrypted = HttpUtility.UrlEncode(strBase64);
        }

        /// <summary>
        /// Computes the MD5 of the UTF-8 data as 32 lowercase hex digits and compares ordinally. An
        /// uppercase checksum fails whenever the hash contains a letter, and an empty checksum
        /// always fails.
        /// </summary>
        public static bool VerifyDataNode(string strData, string strChecksum)
        {
            bool bValid = false;
            byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(strData));
            StringBuilder oBuilder = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                oBuilder.Append(hash[i].ToString("x2"));
            }
            if (oBuilder.ToString().Equals(strChecksum))
            {
                bValid = true;
            }
            return bValid;
        }

        /// <summary>
        /// Returns false if the version does not parse to a positive whole number or any checked
        /// line fails; otherwise it returns true, even for a file with no FEATURE, INCREMENT or
        /// HOSTID lines. A missing file is only logged here.
        /// </summary>
        public static bool IsDownloadedLicenseValid(string strLicesneFile, string strVersion)
        {
            bool bValid = true;
            String strLine = "";
            String strFeature = "";
            StreamReader oReader = null;
            int iProductVersion = -1;
            int iLicenseVersion = -1;
            SolidEdgeSLULog.WriteLog("***Begin IsDownloadedLicenseValid");
            if (!File.Exists(strLicesneFile))
            {
                SolidEdgeSLULog.WriteLog("License file doesn't exist. File Name: " + strLicesneFile);
            }

            try
            {
                // Dotted versions are parsed as invariant-culture decimals and rounded by
                // Convert.ToInt32 to the nearest integer, ties to even: "220.3" gives 220, "220.5"
                // gives 220 and "221.5" gives 222. A parse failure leaves -1, which fails the
                // check below.
                if (strVersion.Contains("."))
                {
                    iProductVersion = Convert.ToInt32(decimal.Parse(strVersion, CultureInfo.InvariantCulture));
                }
                else
                {
                    iProductVersion = Convert.ToInt32(strVersion);
                }
                SolidEdgeSLULog.WriteLog("INI Product Version: " + iProductVersion.ToString());
            }
            catch
            {
            }

            if (iProductVersion <= 0)
            {
                SolidEdgeSLULog.WriteLog("INI Product Version is invalid");
                bValid = false;
            }
            else
            {
                oReader = new StreamReader(strLicesneFile);
                while ((strLine = oReader.ReadLine()) != null)
                {
                    if (strLine.StartsWith(LICENSE_START_FEATURE) || strLine.StartsWith(LICENSE_START_INCREMENT))
                    {
                        SolidEdgeSLULog.WriteLog("Feature line: " + strLine);
                        DateTime dtExpiration;
                        // Expects single-space-separated tokens: [1] feature name, [2] daemon, [3]
                        // version, [4] expiration. A line with fewer than five tokens throws out
                        // of this method, since only the version parse and the date parse are
                        // guarded.
                        string[] tokens = strLine.Split(new char[] { ' ' });
                        strFeature = tokens[1];
                        // If token 3 does not parse, iLicenseVersion keeps the value from the
                        // previous feature line, or -1 on the first line, which then fails the
                        // comparison.
                        try
                        {
                            if (tokens[3].Contains("."))
                            {
                                iLicenseVersion = Convert.ToInt32(decimal.Parse(tokens[3], CultureInfo.InvariantCulture));
                            }
                            else
                            {
                                iLicenseVersion = Convert.ToInt32(tokens[3]);
                            }
                            SolidEdgeSLULog.WriteLog(strFeature + ":Product Version in license file: " + iLicenseVersion.ToString());
                        }
                        catch
                        {
                        }

                        // The license must cover at least the product version. With product 220, a
                        // license value of "219.9" rounds to 220 and passes, while "219" fails.
                        if (iProductVersion > iLicenseVersion)
                        {
                            SolidEdgeSLULog.WriteLog(strFeature + ":Product and licenses versions are incompatible");
                            bValid = false;
                            break;
                        }
                        SolidEdgeSLULog.WriteLog(strFeature + ":Version requested and license file version OK");

                        // The daemon token is compared case-insensitively, so "UGSLMD" also
                        // passes.
                        if (!tokens[2].ToLower().Equals("ugslmd"))
                        {
                            SolidEdgeSLULog.WriteLog(strFeature + ":Invalid Daemon");
                            bValid = false;
                            break;
                        }

                        // "permanent" must match exactly in lower case; any other value is parsed
                        // as an invariant-culture date. A value that does not parse keeps
                        // yesterday's date and fails, and a date equal to today still passes.
                        if (tokens[4].Equals("permanent"))
                        {
                            SolidEdgeSLULog.WriteLog(strFeature + ":Expiration date is OK");
                        }
                        else
                        {
                            dtExpiration = DateTime.Today.AddDays(-1d);
                            try
                            {
                                dtExpiration = DateTime.Parse(tokens[4], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                            }
                            if (dtExpiration.CompareTo(DateTime.Today) >= 0)
                            {
                                SolidEdgeSLULog.WriteLog(strFeature + ":Expiration date is OK");
                            }
                            else
                            {
                                SolidEdgeSLULog.WriteLog(strFeature + ":Expiration date is not OK");
                                bValid = false;
                                break;
                            }
                        }
                    }

                    // Checked on every line, not only feature lines; the log names the last
                    // feature seen, which is empty if a HOSTID line comes first.
                    if (strLine.Contains(LICENSE_HOSTID))
                    {
                        if (strLine.Contains(LICENSE_COMPOSITE2))
                        {
                            SolidEdgeSLULog.WriteLog(strFeature + ":HOSTID is COMPOSITE2");
                        }
                        else
                        {
                            SolidEdgeSLULog.WriteLog(strFeature + ":HOSTID is not COMPOSITE2");
                            bValid = false;
                            break;
                        }
                    }
                }
            }

            if (oReader != null)
            {
                oReader.Close();
            }
            SolidEdgeSLULog.WriteLog("***End IsDownloadedLicenseValid");
            return bValid;
        }

        /// <summary>
        /// Appends edge.exe directly, so strEdgePath must end with a path separator.
        /// CreateProcess's result is not checked. With no command line, zero creation flags and a
        /// null current directory, the child starts in the caller's current directory.
        /// </summary>
        public static void InitiateSolidEdge(string strEdgePath)
        {
            SolidEdgeSLULog.WriteLog("***Begin InitiateSolidEdge");
            STARTUPINFO oStartupInfo;
            oStartupInfo = default(STARTUPINFO);
            PROCESS_INFORMATION oProcessInfo;
            oProcessInfo = default(PROCESS_INFORMATION);
            String strEdgeExe = "";
            strEdgeExe = strEdgePath + "edge.exe";
            SolidEdgeSLULog.WriteLog("Edge path: " + strEdgeExe);
            if (File.Exists(strEdgeExe))
            {
                SolidEdgeSLULog.WriteLog("Edge executable exists.  Launch Edge");
                CreateProcess(strEdgeExe, null, IntPtr.Zero, IntPtr.Zero, false, 0u, IntPtr.Zero, null, ref oStartupInfo, out oProcessInfo);
                // Solid Edge runs on by itself; its handles are not kept.
                CloseHandle(oProcessInfo.hThread);
                CloseHandle(oProcessInfo.hProcess);
            }
            SolidEdgeSLULog.WriteLog("***End InitiateSolidEdge");
        }

        /// <summary>
        /// Splits on ';' and cuts each segment at its first '=', so "MN=a=b" gives MN "a=b". Every
        /// segment, including an empty one after a trailing ';', must contain '=' or Substring
        /// throws. Unknown keys are ignored, and a repeated key keeps its last value.
        /// </summary>
        public static void CollectCommandLineArguments(string strCmdLine, SLUData thisSLUData)
        {
            SolidEdgeSLULog.WriteLog("***Begin CollectCommandLineArguments");
            string[] arguments = strCmdLine.Split(new char[] { ';' });
            thisSLUData.strID = "";
            thisSLUData.strMN = "";
            thisSLUData.strSYSN = "";
            thisSLUData.strPVR = "";
            thisSLUData.strTM = "";
            thisSLUData.strINST = "";
            // -100 marks NDAYS as absent; a present but non-numeric NDAYS becomes 0 instead.
            thisSLUData.intDaysTillExpire = -100;

            for (int i = 0; i < arguments.Length; i++)
            {
                String strArgument = arguments[i];
                String strKey = strArgument.Substring(0, strArgument.IndexOf("="));
                String strValue = strArgument.Substring(strArgument.IndexOf("=") + 1);
                switch (strKey)
                {
                    case "CID":
                        thisSLUData.strSYSN = strValue;
                        break;
                    case "MN":
                        thisSLUData.strMN = strValue;
                        break;
                    case "ACID":
                        thisSLUData.strID = strValue;
                        break;
                    case "INST":
                        thisSLUData.strINST = strValue;
                        // Cuts the sold-to id at its first '-' when the dash comes after the first
                        // character: "12345-ABC" becomes "12345", while "-12" is left unchanged.
                        if (thisSLUData.strINST.IndexOf("-") > 0)
                        {
                            thisSLUData.strINST = thisSLUData.strINST.Substring(0, thisSLUData.strINST.IndexOf("-")).Trim();
                        }
                        break;
                    case "PVR":
                        thisSLUData.strPVR = strValue;
                        break;
                    case "NDAYS":
                        try
                        {
                            thisSLUData.intDaysTillExpire = Convert.ToInt32(strValue);
                        }
                        catch
                        {
                            thisSLUData.intDaysTillExpire = 0;
                        }
                        break;
                }
            }

            // Only ever sets the flag to true, so a false result depends on its value before this
            // call; an ACID of "0" or empty counts as not first-time.
            if (!thisSLUData.strID.Equals("0") && !thisSLUData.strID.Equals(""))
            {
                thisSLUData.bFirstTimeActivation = true;
            }

            if (thisSLUData.bFirstTimeActivation)
            {
                // First-time requests carry the date as MMddyyyy; others carry DateTime.Now in the
                // current culture's default format.
                thisSLUData.strTM = DateTime.Now.ToString("MMddyyyy");
            }
            else
            {
                thisSLUData.strTM = DateTime.Now.ToString();
            }

            // strProgramFolder must be set beforehand; the marker-file test and the resource path
            // rely on the trailing backslash added here.
            if (!thisSLUData.strProgramFolder.EndsWith("\\"))
            {
                thisSLUData.strProgramFolder = thisSLUData.strProgramFolder + "\\";
            }
            thisSLUData.strResourceFile = thisSLUData.strProgramFolder + "ResDlls\\0009\\SELicWiz.drx";

            SolidEdgeSLULog.WriteLog("Input params and values:");
            SolidEdgeSLULog.WriteLog("MachineID: " + thisSLUData.strSYSN);
            SolidEdgeSLULog.WriteLog("MachineName: " + thisSLUData.strMN);
            SolidEdgeSLULog.WriteLog("ACID: " + thisSLUData.strID);
            SolidEdgeSLULog.WriteLog("SoldToID: " + thisSLUData.strINST);
            SolidEdgeSLULog.WriteLog("ProductVersion: " + thisSLUData.strPVR);
            SolidEdgeSLULog.WriteLog("LicenseFile: " + thisSLUData.strFileName);
            SolidEdgeSLULog.WriteLog("ProgramFolder: " + thisSLUData.strProgramFolder);
            SolidEdgeSLULog.WriteLog("Number of Days: " + thisSLUData.intDaysTillExpire.ToString());
            SolidEdgeSLULog.WriteLog("Resource File: " + thisSLUData.strResourceFile);
            if (thisSLUData.bFirstTimeActivation)
            {
                SolidEdgeSLULog.WriteLog("First time activation: Yes");
            }
            else
            {
                SolidEdgeSLULog.WriteLog("First time activation: False");
            }
            SolidEdgeSLULog.WriteLog("***End CollectCommandLineArguments");
        }

        /// <summary>
        /// Always assigns an initialized out value, even when the response is empty. Each field is
        /// the text between the first matching tags, or empty if they are absent. A non-empty reply
        /// without tags, such as NO_INTERNET, gives empty data and checksum, so bValidData is
        /// false.
        /// </summary>
        public static void ProcessAndValidateResponseStream(SLUData thisSLUData, out SLUResponseData thisResponseData)
        {
            SolidEdgeSLULog.WriteLog("***Begin ProcessAndValidateResponseStream");
            thisResponseData = default(SLUResponseData);
            thisResponseData.Initialize();
            String strResponse = thisSLUData.strResponse.Trim();
            if (strResponse.Length != 0)
            {
                thisResponseData.strVersion = GetDataFromResponseString(strResponse, "version");
                SolidEdgeSLULog.WriteLog("Got SE Version: " + thisResponseData.strVersion);
                thisResponseData.strCode = GetDataFromResponseString(strResponse, "code");
                SolidEdgeSLULog.WriteLog("Got returnValue: " + thisResponseData.strCode);
                thisResponseData.strChecksum = GetDataFromResponseString(strResponse, "checksum");
                SolidEdgeSLULog.WriteLog("Got FileCode: " + thisResponseData.strChecksum);
                thisResponseData.strData = GetDataFromResponseString(strResponse, "data");
                SolidEdgeSLULog.WriteLog("Got LicenseSignature: " + thisResponseData.strData);
                thisResponseData.strMessage = GetDataFromResponseString(strResponse, "message_text");
                SolidEdgeSLULog.WriteLog("Got Message: " + thisResponseData.strMessage);
                thisResponseData.strSysCode = GetDataFromResponseString(strResponse, "system_message_code");
                SolidEdgeSLULog.WriteLog("Got CALLAVIK Message Code: " + thisResponseData.strSysCode);
                thisResponseData.bValidData = VerifyDataNode(thisResponseData.strData, thisResponseData.strChecksum);
                if (thisResponseData.bValidData)
                {
                    SolidEdgeSLULog.WriteLog("Checksum ok");
                }
                else
                {
                    SolidEdgeSLULog.WriteLog("Checksum failed");
                }
            }
            else
            {
                SolidEdgeSLULog.WriteLog("Response string is empty");
            }
            SolidEdgeSLULog.WriteLog("***End ProcessAndValidateResponseStream");
        }

        /// <summary>
        /// Rotates SolidEdgeSLU.log in the temp folder the same way InitiateLog does, then writes a
        /// new file summarizing the request, response and progress. After InitiateLog,
        /// SolidEdgeSLULog writes to that same path, so the running log is moved to a numbered file
        /// here and later WriteLog lines are appended after this summary.
        /// </summary>
        public static void WriteLogFile(SLUData thisSLUData, SLUResponseData thisResponseData)
        {
            String strLogFileName = Path.GetTempPath();
            String strRotFileName = "";
            uint iCounter = 0;
            if (!strLogFileName.EndsWith("\\"))
            {
                strLogFileName = strLogFileName + "\\";
            }
            strLogFileName = strLogFileName + "SolidEdgeSLU.log";
            strRotFileName = strLogFileName;

            if (File.Exists(strRotFileName))
            {
                strRotFileName = strLogFileName.Replace(".log", "_" + iCounter.ToString() + ".log");
                while (File.Exists(strRotFileName))
                {
                    iCounter = iCounter + 1;
                    strRotFileName = strLogFileName.Replace(".log", "_" + iCounter.ToString() + ".log");
                }
                File.Move(strLogFileName, strRotFileName);
            }

            StreamWriter oStreamWriter = new StreamWriter(strLogFileName);
            oStreamWriter.WriteLine("Solid Edge SLU log");
            oStreamWriter.WriteLine("\t***Input Data***");
            oStreamWriter.WriteLine("Request Params: " + thisSLUData.strRequestParam);
            oStreamWriter.WriteLine("strURL: " + thisSLUData.strURL);
            oStreamWriter.WriteLine("\t***Response Data***");
            oStreamWriter.WriteLine("Response XML:\t" + thisSLUData.strResponse);
            oStreamWriter.WriteLine("Version:\t\t" + thisResponseData.strVersion);
            oStreamWriter.WriteLine("Code:\t\t" + thisResponseData.strCode);
            oStreamWriter.WriteLine("Message Text:\t" + thisResponseData.strMessage);
            oStreamWriter.WriteLine("Sys Msg code:\t" + thisResponseData.strSysCode);
            oStreamWriter.WriteLine("Data:\t\t" + thisResponseData.strData);
            oStreamWriter.WriteLine("\t***Progress***");
            oStreamWriter.WriteLine(thisSLUData.strProgress);
            oStreamWriter.Close();
        }

        /// <summary>
        /// Best effort: the response is requested but its body is never read, and any exception is
        /// only logged. When no sold-to id is set, it first tries the license file, then sends the
        /// report-home parameters, including intProcessStatus.
        /// </summary>
        public static void ReportProcessStatus(SLUData thisSLUData)
        {
            SolidEdgeSLULog.WriteLog("***Begin ReportProcessStatus");
            if (thisSLUData.strINST.Equals("") || thisSLUData.strINST.Length == 0)
            {
                SolidEdgeSLULog.WriteLog("Read SoldToID");
                ReadSoldToIDFromLicenseFile(thisSLUData);
            }
            SolidEdgeSLULog.WriteLog("Prepare Response URL");
            PrepareURLFromIncomingParameters(thisSLUData, true);
            ServicePointManager.ServerCertificateValidationCallback += new RemoteCertificateValidationCallback(ValidateServerCertificate);
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            try
            {
                HttpWebRequest oRequest = (HttpWebRequest)WebRequest.Create(thisSLUData.strURL);
                oRequest.Timeout = 300000;
                ((HttpWebResponse)oRequest.GetResponse()).GetResponseStream();
            }
            catch (Exception ex)
            {
                SolidEdgeSLULog.WriteLog("ReportProcessStatus - Exception:" + ex.ToString());
            }
            SolidEdgeSLULog.WriteLog("***End ReportProcessStatus");
        }

        /// <summary>
        /// Skips blank lines and '#' lines. From the first line containing server_id onward, every
        /// line with VENDOR_STRING= and a '-' is searched. Each id that parses as an Int32
        /// overwrites strINST, so the last such line wins; a missing license file leaves strINST
        /// untouched.
        /// </summary>
        public static void ReadSoldToIDFromLicenseFile(SLUData thisSLUData)
        {
            bool bServerFound = false;
            SolidEdgeSLULog.WriteLog("***Begin ReadSoldToIDFromLicenseFile");
            String strLine = "";
            if (!File.Exists(thisSLUData.strFileName))
            {
                SolidEdgeSLULog.WriteLog("License File not found");
                return;
            }

            StreamReader oReader = new StreamReader(thisSLUData.strFileName);
            while ((strLine = oReader.ReadLine()) != null)
            {
                strLine = strLine.Trim();
                if (strLine.Length != 0 && !strLine.StartsWith("#"))
                {
                    if (bServerFound || strLine.Contains(LICENSE_FEATURE_SERVER_ID))
                    {
                        bServerFound = true;
                        if (strLine.Contains(LICENSE_VENDOR_STRING) && strLine.Contains("-"))
                        {
                            int iStart = 0;
                            int iEnd = 0;
                            String strSoldToID = "";
                            iStart = strLine.IndexOf(LICENSE_VENDOR_STRING);
                            iStart = iStart + LICENSE_VENDOR_STRING.Length;
                            // Example: VENDOR_STRING="12345-XYZ" yields the text between '=' and
                            // '-', a quote followed by 12345, and removing the leading quote
                            // leaves 12345. If no '-' follows the '=', iEnd is -1 and the empty id
                            // fails the integer check below.
                            iEnd = strLine.IndexOf("-", iStart);
                            if (iEnd > iStart)
                            {
                                strSoldToID = strLine.Substring(iStart, iEnd - iStart).Trim();
                            }
                            if (strSoldToID.StartsWith("\""))
                            {
                                strSoldToID = strSoldToID.Substring(1);
                            }
                            try
                            {
                                Convert.ToInt32(strSoldToID);
                                thisSLUData.strINST = strSoldToID;
                                SolidEdgeSLULog.WriteLog("Sold To ID: " + strSoldToID);
                            }
                            catch (Exception ex)
                            {
                                SolidEdgeSLULog.WriteLog("Exception: " + ex.ToString());
                            }
                        }
                    }
                }
            }
            oReader.Close();
            SolidEdgeSLULog.WriteLog("***End ReadSoldToIDFromLicenseFile");
        }

        /// <summary>
        /// Returns the text between the first &lt;name&gt; and the first &lt;/name&gt;, with no XML
        /// decoding. An empty string comes back when the end tag is missing or not after the start.
        /// Example: "&lt;code&gt;0&lt;/code&gt;" gives iStart 6 and iEnd 7, so the result is "0".
        /// </summary>
        public static string GetDataFromResponseString(string strResponseString, string strNodeName)
        {
            String strData = "";
            String strStartTag = "";
            String strEndTag = "";
            int iStart = 0;
            int iEnd = 0;
            strStartTag = "<" + strNodeName + ">";
            strEndTag = "</" + strNodeName + ">";
            iStart = strResponseString.IndexOf(strStartTag) + strStartTag.Length;
            iEnd = strResponseString.IndexOf(strEndTag);
            if (iEnd > iStart)
            {
                strData = strResponseString.Substring(iStart, iEnd - iStart);
            }
            return strData;
        }

        /// <summary>
        /// Passes a 1024-character builder, its capacity and a null default to
        /// SELK.GetPrivateProfileString and returns the builder's text. Both INI helpers below use
        /// it, each with its own section and key.
        /// </summary>
        public static string GetProductFamilyFromIni(string strSELKIniFile, string strIniSection, string strIniProductFamilyName)
        {
            StringBuilder oBuilder = new StringBuilder(1024);
            SELK.GetPrivateProfileString(strIniSection, strIniProductFamilyName, null, oBuilder, oBuilder.Capacity, strSELKIniFile);
            return oBuilder.ToString();
        }

        /// <summary>
        /// Without SELicense.ini the family defaults to "SE"; otherwise it is ProductLicenseName
        /// from the Product section.
        /// </summary>
        public static string GetProductFamily(string strIniFolder)
        {
            String strProductFamily = "";
            String strIniFile = "";
            if (!strIniFolder.EndsWith("\\"))
            {
                strIniFolder = strIniFolder + "\\";
            }
            strIniFile = strIniFolder + SELK_INI_FILE;
            if (!File.Exists(strIniFile))
            {
                strProductFamily = "SE";
            }
            else
            {
                strProductFamily = GetProductFamilyFromIni(strIniFile, "Product", "ProductLicenseName");
            }
            return strProductFamily;
        }

        /// <summary>
        /// Returns LicenseEnvironmentVariable from the SELICENSE section, or an empty string when
        /// SELicense.ini is absent.
        /// </summary>
        public static string GetProductLicenseEnvironmentVariable(string strIniFolder)
        {
            String strVariable = "";
            String strIniFile = "";
            if (!strIniFolder.EndsWith("\\"))
            {
                strIniFolder = strIniFolder + "\\";
            }
            strIniFile = strIniFolder + SELK_INI_FILE;
            if (!File.Exists(strIniFile))
            {
                strIniFile = "";
            }
            else
            {
                strVariable = GetProductFamilyFromIni(strIniFile, "SELICENSE", "LicenseEnvironmentVariable");
            }
            return strVariable;
        }
    }
}
