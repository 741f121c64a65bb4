/*
 * Downloads one file over HTTPS to a fixed path under the user's temp folder. The constructor
 * builds the URL path and query string once from a DemaluRequest. DownloadWinPackageAsync puts the
 * request's server host in front of them. GetAsync then streams the response body to disk and
 * turns the outcome into a number, which DownloadAsync reduces to true only for status 200.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace JalriLix.Client
{
    public class Demalu
    {
        public DemaluRequest DemaluRequest { get; private set; }
        public string QueryStringParameter { get; private set; }
        private readonly string DownloadLocation;

        public Demalu(DemaluRequest demaluRequest)
        {
            // CreateDirectory does nothing when the folder already exists, so constructing several
            // instances is harmless; every instance targets the same file path.
            string pathcombine = Path.GetTempPath() + "ElvaTorExport";
            Directory.CreateDirectory(pathcombine);
            DownloadLocation = (pathcombine + "\\elvator.exe");
            DemaluRequest = demaluRequest;
            QueryStringParameter = demaluRequest.CreateDownloadLocation();
            QueryStringParameter += demaluRequest.CreateQueryStringParameters();
        }

        public async Task<bool> DownloadAsync(string server, string param, string fileName)
        {

            // Any code other than 200 gives false, including GetAsync's failure codes -1 and 0.
            var responseCode = await GetAsync("https://" + server + "/", param, fileName);
            return responseCode == 200;
        }

        public async Task<bool> DownloadWinPackageAsync()
        {
            return await DownloadAsync(DemaluRequest.RequestInfo.ServerHost, QueryStringParameter, DownloadLocation);
        }


        /// <summary>
        /// Returns the HTTP status on success, or the status carried by a WebException when the
        /// server answered with an error. It returns -1 for a WebException with no HTTP response,
        /// such as a connection failure, and 0 for any other exception, such as a file write error.
        /// </summary>
        public async Task<int> GetAsync(string uri, string param, string fileName)
        {
            HttpWebResponse response = null;

            try
            {

                uri = uri + param;

                Console.WriteLine("Download URL: " + uri);
                Console.WriteLine("Save Path: " + fileName);

                // These are process-wide ServicePointManager settings, so they apply to every
                // later HttpWebRequest in the process, not only this one.
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;


                var request = (HttpWebRequest)WebRequest.Create(uri);
                request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                request.UserAgent = "Demalu";

                // GetResponseAsync throws a WebException for 4xx and 5xx statuses, so those codes
                // are returned from the catch block and no file is created for them.
                using (response = (HttpWebResponse)await request.GetResponseAsync())
                {
                    using (Stream stream = response.GetResponseStream())
                    {
                        // File.Create overwrites any earlier download at the same path.
                        using (var destinationStream = File.Create(fileName))
                        {
                            await stream.CopyToAsync(destinationStream);
                        }
                    }

                    return (int)response.StatusCode;
                }
            }
            catch (Exception ex)
            {
                if (ex is WebException)
                {
                    if (((WebException)ex).Response is HttpWebResponse)
                    {
                        var webEx = (WebException)ex;
                        response = webEx.Response as HttpWebResponse;

                        return (int)response.StatusCode;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    return 0;
                }
            }
        }
    }
}
