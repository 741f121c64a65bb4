using FenleRix.IPC;
using FenleRix.IPC.Message;
using FenleRix.IPC.Types;
using Newtonsoft.Json;
using System;
using System.IO.Pipes;
using System.Linq.Expressions;
using System.Text;

namespace FenleRix.Util
{
    /// <summary>
    /// The UI-to-manager direction: each message is one JSON object and a newline, written on its
    /// own connection to the manager's pipe (see PostToMgr for the protocol).
    /// </summary>
    public class NamedPipeUiToMgr
    {
        /// <summary>
        /// Created once when the type is first used; callers share this single static instance.
        /// </summary>
        public static NamedPipeUiToMgr Instance = new NamedPipeUiToMgr();

        public static readonly String PipeName = "ManagerIPC{" + "53634aa4-90bd-9cf0-aabf-d1a70699abed" + "-" + System.Diagnostics.Process.GetCurrentProcess().SessionId + "}";

        /// <summary>
        /// How long a send waits for the manager's pipe before the message is dropped.
        /// </summary>
        private const int ConnectTimeoutMs = 1000;

        private readonly object _lock = new object();

        /// <summary>
        /// A message the manager can't take in time is logged and dropped.
        /// </summary>
        public void Send(MessageBase message)
        {
            string json = JsonConvert.SerializeObject(message);
            byte[] bytes = Encoding.UTF8.GetBytes(json + "\n");
            try
            {
                lock (_lock)
                {
                    using (NamedPipeClientStream pipe = new NamedPipeClientStream(".", PipeName, PipeDirection.Out))
                    {
                        pipe.Connect(ConnectTimeoutMs);
                        pipe.Write(bytes, 0, bytes.Length);
                        pipe.Flush();
                    }
                }
                Logger.Instance.LogDebug("[PIPEIPC] Sent to manager: " + json);
            }
            catch (Exception e)
            {
                Logger.Instance.LogError(String.Format("[PIPEIPC] Could not send {0} to the manager: {1}", json, e.Message));
            }
        }
	}
}
