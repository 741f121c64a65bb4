/*
 * Wraps a RequestInfo and derives the parts of a download URL from it: a presence check of the
 * fields, a lowercase path and a query string. Demalu calls the two builders in its constructor
 * and joins the path and then the query. IsValid is called separately by the caller, so the
 * builders run on whatever values are set.
 */
namespace JalriLix.Client
{
    public class DemaluRequest
    {
        public RequestInfo RequestInfo { get; private set; }

        public DemaluRequest(RequestInfo requestInfo)
        {
            this.RequestInfo = requestInfo;
        }

        /// <summary>
        /// Checks only these ten fields. UniqueId, PublicKeyPath and the directory fields may be
        /// empty, and an empty UniqueId just leaves dlu.uid blank.
        /// </summary>
        public bool IsValid()
        {
            if (string.IsNullOrEmpty(this.RequestInfo.ServerHost))
            {
                return false;
            }
            if (string.IsNullOrEmpty(this.RequestInfo.BusinessUnit))
            {
                return false;
            }
            if (string.IsNullOrEmpty(this.RequestInfo.ApplicationName))
            {
                return false;
            }
            if (string.IsNullOrEmpty(this.RequestInfo.ApplicationVersion))
            {
                return false;
            }
            if (string.IsNullOrEmpty(this.RequestInfo.Brand))
            {
                return false;
            }
            if (string.IsNullOrEmpty(this.RequestInfo.ProductName))
            {
                return false;
            }
            if (string.IsNullOrEmpty(this.RequestInfo.ProductVersion))
            {
                return false;
            }
            if (string.IsNullOrEmpty(this.RequestInfo.ProductExtension))
            {
                return false;
            }
            if (string.IsNullOrEmpty(this.RequestInfo.OsFlag))
            {
                return false;
            }
            if (string.IsNullOrEmpty(this.RequestInfo.OsBit))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Appends eight fields, each followed by "/", then name.extension, and lowercases the
        /// result. Example: Br, Bu, App, 1.0, Prod, 2.0, w10, 64 with extension Exe gives
        /// "br/bu/app/1.0/prod/2.0/w10/64/prod.exe". There is no leading slash because Demalu's
        /// base URI already ends in one.
        /// </summary>
        public string CreateDownloadLocation()
        {
            string[] list = new string[]
			{
				this.RequestInfo.Brand,
				this.RequestInfo.BusinessUnit,
                this.RequestInfo.ApplicationName,
                this.RequestInfo.ApplicationVersion,
                this.RequestInfo.ProductName,
                this.RequestInfo.ProductVersion,
                this.RequestInfo.OsFlag,
                this.RequestInfo.OsBit
			};

            string uri = string.Empty;
            foreach (string item in list)
            {
                uri += item;
                uri += "/";
            }
            uri += this.RequestInfo.ProductName + "." + this.RequestInfo.ProductExtension;
            uri = uri.ToLower();

            return uri;
        }

        /// <summary>
        /// Values are appended as-is, with no URL encoding and their case kept, unlike the path.
        /// dlu.uv is always sent empty. The leading "?" requires this to be placed directly after
        /// the path.
        /// </summary>
        public string CreateQueryStringParameters()
        {
            string param = string.Empty;

            param += "?dlu.uv=";
            param += "&dlu.han=" + this.RequestInfo.ApplicationName;
            param += "&dlu.hav=" + this.RequestInfo.ApplicationVersion;
            param += "&dlu.hpn=" + this.RequestInfo.ProductName;
            param += "&dlu.hpv=" + this.RequestInfo.ProductVersion;
            param += "&dlu.hpe=" + this.RequestInfo.ProductExtension;
            param += "&dlu.uos=" + this.RequestInfo.OsFlag;
            param += "&dlu.ubi=" + this.RequestInfo.OsBit;
            param += "&dlu.uid=" + this.RequestInfo.UniqueId;
            return param;
        }

    }
}
