using Rudp;

namespace Message
{
    /// <summary>
    /// Base of every macro, a record nested in a message. MessageUtil.WriteMacro writes MacroType
    /// ahead of the body so MacroFactory can rebuild the class on reading.
    /// </summary>
    public abstract class AbstractMacro
    {
        protected AbstractMacro()
        {
        }

        public abstract short MacroType { get; }

        /// <summary>
        /// Builds the nested local macro for the code ReadLocal reads; any unknown code throws.
        /// </summary>
        protected abstract AbstractMacro NewLocal(short type);

        public abstract void WriteImpl(RudpBuffer buffer);

        public abstract void ReadImpl(RudpBuffer buffer);

        /// <summary>
        /// Reads a nested local macro: Int16 local code (-1 for null), then its body.
        /// </summary>
        protected AbstractMacro ReadLocal(RudpBuffer buffer)
        {
            short type = MessageUtil.ReadInt16(buffer);
            if (type < 0)
                return null;
            AbstractMacro local = NewLocal(type);
            local.ReadImpl(buffer);
            return local;
        }

        /// <summary>
        /// Writes a nested local macro in the layout ReadLocal reads.
        /// </summary>
        protected void WriteLocal(RudpBuffer buffer, AbstractMacro local)
        {
            if (local == null) {
                MessageUtil.WriteInt16(buffer, -1);
                return;
            }
            MessageUtil.WriteInt16(buffer, local.MacroType);
            local.WriteImpl(buffer);
        }
    }
}
