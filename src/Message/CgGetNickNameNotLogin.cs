/*
 * Defines the CG_GET_NICK_NAME_NOT_LOGIN message, whose body is the single string Pgid. WriteImpl
 * writes it with MessageUtil.WriteString and ReadImpl restores it with ReadString. The message
 * carries no numeric id.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
    public class CgGetNickNameNotLogin : AbstractNetMessage
    {
        public CgGetNickNameNotLogin()
        {
        }

        public CgGetNickNameNotLogin(string Pgid)
        {
            this.Pgid = Pgid;
        }

        public string Pgid { get; set; }

        public override short Type
        {
            get { return (short)MessageType.CG_GET_NICK_NAME_NOT_LOGIN; }
        }

        public override String TypeName
        {
            get { return "CG_GET_NICK_NAME_NOT_LOGIN"; }
        }

        /// <summary>
        /// Any type code ends in an ArgumentException.
        /// </summary>
        protected override AbstractMacro NewLocal(short type)
        {
            throw new System.ArgumentException("local " + type + "'s class does not exist");
        }

        public override void WriteImpl(RudpBuffer buffer)
        {
            MessageUtil.WriteString(buffer, Pgid);
        }

        /// <summary>
        /// Reads the one string WriteImpl wrote; nothing else is in the body.
        /// </summary>
        public override void ReadImpl(RudpBuffer buffer)
        {
            Pgid = MessageUtil.ReadString(buffer);
        }


        /// <summary>
        /// Returns false for null or a non-CgGetNickNameNotLogin object; otherwise a new
        /// EqualsBuilder decides.
        /// </summary>
        public override bool Equals(Object obj)
        {
            CgGetNickNameNotLogin o = obj as CgGetNickNameNotLogin;
            if (o == null)
            {
                return false;
            }


            bool isEquals = new EqualsBuilder().IsEquals;
            return isEquals;
        }

        public override int GetHashCode()
        {
            HashCodeBuilder hashs = new HashCodeBuilder();
            return hashs.HashCode;
        }

        /// <summary>
        /// Yields, for example, CgGetNickNameNotLogin [Pgid = abc]; a null Pgid appends nothing.
        /// </summary>
        public override String ToString()
        {
            StringBuilder buf = new StringBuilder();

            buf.Append("CgGetNickNameNotLogin [");
            buf.Append("Pgid = ");
            buf.Append(Pgid);

            buf.Append("]");
            return buf.ToString();
        }
    }
}
