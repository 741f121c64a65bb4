using System;

namespace FenleRix.Util
{
    /// <summary>
    /// Tells whoever listens that shown values have changed and must be read again.
    /// </summary>
    public static class UIRefresh
    {
        public static event Action<string> Refresh;

        public static void RaiseEvent(string reason)
        {
            Action<string> handler = Refresh;
            if (handler != null)
                handler(reason);
        }
    }
}
