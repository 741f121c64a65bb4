namespace JalriLix
{
    /// <summary>
    /// The payloads that UIToAnalyticsMethods hands to UIToAnalytics as an event's extra data.
    /// Each is serialized to JSON with its properties under these names.
    /// </summary>
    public class ProductDetails
    {
        public string serialId { get; set; }

        public ProductDetails(string serialId)
        {
            this.serialId = serialId;
        }
    }

    public class BrowserDetails
    {
        public string browserName { get; set; }
        public string applicationVersion { get; set; }

        public BrowserDetails(string browserName, string applicationVersion)
        {
            this.browserName = browserName;
            this.applicationVersion = applicationVersion;
        }
    }

    public class PresentationScreenStatistics
    {
        public double screenWidth { get; set; }
        public double screenHeight { get; set; }
        public double originX { get; set; }
        public double originY { get; set; }

        public PresentationScreenStatistics(double screenWidth, double screenHeight, double originX, double originY)
        {
            this.screenWidth = screenWidth;
            this.screenHeight = screenHeight;
            this.originX = originX;
            this.originY = originY;
        }
    }

    public class TimerAlertDetails
    {
        public string[] countdown_alert_times { get; set; }
        public string[] clock_alert_times { get; set; }

        public TimerAlertDetails(string[] countdown_alert_times, string[] clock_alert_times)
        {
            this.countdown_alert_times = countdown_alert_times;
            this.clock_alert_times = clock_alert_times;
        }
    }

    public class SilentRunDetails
    {
        public string autoUpdate { get; set; }
        public string autoStart { get; set; }

        public SilentRunDetails(string autoUpdate, string autoStart)
        {
            this.autoUpdate = autoUpdate;
            this.autoStart = autoStart;
        }
    }

    /// <summary>
    /// An EOL page entry: the page shown and the device it is shown for.
    /// </summary>
    public class EOLPageEventDataMessageBase
    {
        public string pg_name { get; set; }
        public string pid { get; set; }
        public string serial { get; set; }
        public string extid { get; set; }
        public object extra { get; set; }

        public EOLPageEventDataMessageBase(string pg_name, string pid, string serial, string extid, object extra)
        {
            this.pg_name = pg_name;
            this.pid = pid;
            this.serial = serial;
            this.extid = extid;
            this.extra = extra;
        }
    }

    /// <summary>
    /// An EOL click: the element clicked on a page, and the device the page is shown for.
    /// </summary>
    public class EOLClickEventDataMessageBase : EOLPageEventDataMessageBase
    {
        public string elemname { get; set; }
        public string elemid { get; set; }

        public EOLClickEventDataMessageBase(string pg_name, string elemname, string elemid, string pid, string serial, string extid, object extra)
            : base(pg_name, pid, serial, extid, extra)
        {
            this.elemname = elemname;
            this.elemid = elemid;
        }
    }
}
