/*
 * Three handlers, each taking a sender and a MessagePacket: one at thread start, one per message,
 * one at thread closing.
 */
namespace BRIRENEX.Common.MessageLoop {
    public interface IMessageLoop {
        void ThreadStartedProc(object sender, MessagePacket msg);
        void ThreadMessageProc(object sender, MessagePacket msg);
        void ThreadClosingProc(object sender, MessagePacket msg);
    }
}
