/*
 * Network message naming an attacker id and a defender id. Both are written and read as Int64,
 * attacker first.
 */
using System;
using Rudp;
using Message;
using System.Text;

namespace Message {
    public class CgAttackAppointTarget : AbstractNetMessage {
        public CgAttackAppointTarget() {
        }

        public CgAttackAppointTarget(
            long AttackerId,
            long DefenceId
        ) {
            this.AttackerId = AttackerId;
            this.DefenceId = DefenceId;
        }

        public long AttackerId {
            get;
            set;
        }

        public long DefenceId {
            get;
            set;
        }

        /// <summary>
        /// Fixed type code that is returned alongside TypeName.
        /// </summary>
        public override short Type {
            get {
                return 225;
            }
        }

        public override string TypeName {
            get {
                return "CG_ATTACK_APPOINT_TARGET";
            }
        }

        /// <summary>
        /// This message has no local macro types, so any request throws.
        /// </summary>
        protected override AbstractMacro NewLocal(short type) {
            throw new System.ArgumentException("local " + type + "'s class does not exist");
        }

        /// <summary>
        /// The attacker must be written before the defender, because ReadImpl assigns the first
        /// Int64 to AttackerId.
        /// </summary>
        override public void WriteImpl(RudpBuffer buffer) {
            MessageUtil.WriteInt64(buffer, AttackerId);
            MessageUtil.WriteInt64(buffer, DefenceId);
        }
        /// <summary>
        /// Reads back in write order; a buffer shorter than two Int64 values cannot fill both
        /// fields.
        /// </summary>
        override public void ReadImpl(RudpBuffer buffer) {
            AttackerId = MessageUtil.ReadInt64(buffer);
            DefenceId = MessageUtil.ReadInt64(buffer);
        }

        public override bool Equals(object obj) {
            CgAttackAppointTarget other = obj as CgAttackAppointTarget;
            if (other == null) {
                return false;
            }
            bool result = new EqualsBuilder()
                .IsEquals;
            return result;
        }

        public override int GetHashCode() {
            int result = new HashCodeBuilder()
                .HashCode;
            return result;
        }

        public override string ToString() {
            StringBuilder builder = new StringBuilder();
            builder.Append("CgAttackAppointTarget [");
            builder.Append("AttackerId = ");
            builder.Append(AttackerId);
            builder.Append(", ");
            builder.Append("DefenceId = ");
            builder.Append(DefenceId);
            builder.Append("]");
            return builder.ToString();
        }
    }
}
