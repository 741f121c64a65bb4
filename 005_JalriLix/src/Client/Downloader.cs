/*
 * Fills a RequestInfo with fixed product identifiers, the running app's versions, and the detected
 * Windows release and bitness. It then validates the request and downloads the package through
 * Demalu. Download is the entry point and runs InitializeRequestInfo before SendRequestAsync.
 * SendRequestAsync depends on that order, because the Demalu constructor reads the RequestInfo
 * fields. The request objects are kept in fields and rebuilt on each call.
 */
using Microsoft.Win32;
using System;
using System.Threading.Tasks;

namespace JalriLix.Client
{
    public class Downloader
    {
        /// <summary>
        /// Both versions are read once, when the Downloader is constructed, and every later request
        /// reuses them.
        /// </summary>
        public string appVersion = App.GetAppVersion();
        public string prodVersion = App.GetFileVersion();
        private RequestInfo requestInfoWinPack = null;

        private DemaluRequest demaluRequestWinPack = null;
        private Demalu demaluWinPack = null;

        public void InitializeRequestInfo()
        {
            requestInfoWinPack = new RequestInfo();
            requestInfoWinPack.ServerHost = "updates.vendor.example";
            requestInfoWinPack.ApplicationName = "calretix";
            requestInfoWinPack.ApplicationVersion = appVersion;
            requestInfoWinPack.Brand = "calbelia";
            requestInfoWinPack.BusinessUnit = "controldevices";
            requestInfoWinPack.ProductName = "elvator";
            requestInfoWinPack.ProductVersion = prodVersion;
            requestInfoWinPack.ProductExtension = "exe";
            // Reports the operating system, not the process, so a 32-bit process on 64-bit Windows
            // still sends "64".
            requestInfoWinPack.OsBit = (Environment.Is64BitOperatingSystem ? "64" : "32");
            requestInfoWinPack.OsFlag = GetOsName();
        }

        public async Task<bool> SendRequestAsync()
        {
            bool download = true;

            // Initialize demaluRequest object with specifed requestInfo parameters
            demaluRequestWinPack = new DemaluRequest(requestInfoWinPack);
            // The Demalu constructor already builds the URL and creates the temp folder, so both
            // happen even when IsValid then rejects the request.
            demaluWinPack = new Demalu(demaluRequestWinPack);

            bool isValidRequest = demaluRequestWinPack.IsValid();
            if (isValidRequest == false)
            {
                download = false;
                return false;
            }

            download = await demaluWinPack.DownloadWinPackageAsync();
            return download;
        }
        /// <summary>
        /// Prefers the registry and falls back to Environment.OSVersion. When ProductName starts
        /// with "Windows 10", the build number decides: CurrentBuild "22631" gives "w11" and
        /// "19045" gives "w10". A missing or unparsable build leaves currentBuild at 0, which
        /// matches neither branch and falls through to the version switch.
        /// </summary>
        private static string GetOsName()
        {
            System.OperatingSystem osInfo = System.Environment.OSVersion;
            var registryKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");

            string osVersion = "Unknown";
            using (registryKey)
            if (registryKey != null)
            {
                string productName = (string)registryKey.GetValue("ProductName");
                if (productName.StartsWith("Windows 10"))
                {
                    string currentBuildString = (string)registryKey.GetValue("CurrentBuild");
                    int currentBuild = 0;
                    if (!string.IsNullOrEmpty(currentBuildString))
                    {
                        int.TryParse(currentBuildString, out currentBuild);
                    }

                    if (currentBuild != 0 && currentBuild < 22000)
                    {
                        return "w10";
                    }
                    else if (currentBuild != 0 && currentBuild >= 22000)
                    {
                        return "w11";
                    }
                }
                else if (productName.StartsWith("Windows 11"))
                {
                    return "w11";
                }
            }


            // Maps major.minor to a short code, for example 6.1 to "w7". Any other version yields
            // "Unknown", which is non-empty and so still passes IsValid.
            switch (osInfo.Version.Major + "." + osInfo.Version.Minor)
            {
                case "10.0":
                    osVersion = "w10";
                    break;
                case "6.3":
                    osVersion = "w81";
                    break;
                case "6.2":
                    osVersion = "w8";
                    break;
                case "6.1":
                    osVersion = "w7";
                    break;
                default:
                    osVersion = "Unknown";
                    break;
            }


            return osVersion;
        }

        /// <summary>
        /// Returns false when validation fails or the server answers with anything other than 200.
        /// </summary>
        public async Task<bool> Download()
        {
            bool downloaded = false;
            InitializeRequestInfo();
            downloaded = await SendRequestAsync();
            return downloaded;
        }

    }
}
