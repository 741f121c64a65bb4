/*
 * Plain settable set of strings describing one download request. DemaluRequest and Demalu read the
 * URL fields, and neither uses PublicKeyPath, SettingsDirectory or TargetDirectory.
 */
namespace JalriLix.Client
{
    public class RequestInfo
    {
        public string ServerHost { get; set; }

        public string BusinessUnit { get; set; }

        public string ApplicationName { get; set; }

        public string ApplicationVersion { get; set; }

        public string Brand { get; set; }

        public string ProductName { get; set; }

        public string ProductExtension { get; set; }

        public string ProductVersion { get; set; }

        public string OsFlag { get; set; }

        public string OsBit { get; set; }

        public string PublicKeyPath { get; set; }

        /// <summary>
        /// Sent as dlu.uid but not required by IsValid; Downloader never sets it.
        /// </summary>
        public string UniqueId { get; set; }

        public string SettingsDirectory { get; set; }

        public string TargetDirectory { get; set; }
    }
}
