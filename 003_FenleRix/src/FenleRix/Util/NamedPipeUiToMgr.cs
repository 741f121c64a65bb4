using FenleRix.IPC;
using FenleRix.IPC.Message;
using FenleRix.IPC.Types;
using System.Linq.Expressions;

namespace FenleRix.Util
{
    public class NamedPipeUiToMgr
    {
        /// <summary>
        /// Created once when the type is first used; callers share this single static instance.
        /// </summary>
        public static NamedPipeUiToMgr Instance = new NamedPipeUiToMgr();
	}
}
