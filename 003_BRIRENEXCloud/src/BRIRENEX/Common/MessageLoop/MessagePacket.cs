namespace BRIRENEX.Common.MessageLoop
{
    /// <summary>
    /// A message passed to an IMessageLoop.
    /// </summary>
    public class MessagePacket
    {
    }
}
