using Rudp;

namespace Message
{
    /// <summary>
    /// Base of every Cg/Gc message. NetMessageCenter writes the Int16 type and the Int32 session in
    /// front of each message, so Read and Write carry only the body.
    /// </summary>
    public abstract class AbstractNetMessage : IInGameMessage
    {
        protected AbstractNetMessage()
        {
        }

        /// <summary>
        /// The message code, the value MessageFactory.NewMessage switches on.
        /// </summary>
        public abstract short Type { get; }

        public abstract string TypeName { get; }

        /// <summary>
        /// Builds the nested macro for a local code read by ReadLocal. Messages with no nested
        /// macro throw.
        /// </summary>
        protected abstract AbstractMacro NewLocal(short type);

        public abstract void WriteImpl(RudpBuffer buffer);

        public abstract void ReadImpl(RudpBuffer buffer);

        public void Read(RudpBuffer buffer)
        {
            ReadImpl(buffer);
        }

        public void Write(RudpBuffer buffer)
        {
            WriteImpl(buffer);
        }
    }
}
