/*
 * Packs an event id and a 32-bit parameter into a message whose id the constructor always sets to
 * 18.
 */
using System;

namespace FenleRix.Util.UiToMgrMessages
{
  public class SendDFUState : MessageBase
  {
    public ushort event_id;
    public uint param;

    public SendDFUState(UInt16 eventId, uint prm)
    {
      this.id = 18;
      this.event_id = eventId;
      this.param = prm;
    }
  }
}
