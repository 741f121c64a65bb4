using System;

namespace TaltaRel
{
    public class SoftwareUpdateResultsEventArgs : EventArgs
    {
        public bool IsAvailable { get; set; }
        public string Current_Version { get; set; }
        public string Update_Version { get; set; }
    }

    public class FullUpdateArrivedEventArgs : EventArgs
    {
    }

    public class DFUArrivedArgs : EventArgs
    {
        public bool IsForceUpdate { get; set; }
        public bool IsAvailable { get; set; }
        public string Current_Version { get; set; }
        public string Update_Version { get; set; }
        public uint UnitId { get; set; }
    }

    public class DFUProgressChangedArgs : EventArgs
    {
        public int progressLevel { get; set; }
    }

    public class DFUStatusArgs : EventArgs
    {
        public int StatusCode { get; set; }
    }

    public class DFUErrorArgs : EventArgs
    {
        public int ErrorLevel { get; set; }
    }
}
