/*
 * Carries an advertisement entry, message type 143: an integer kind plus a title string and a
 * content string, written and read through MessageUtil in that order.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
    public class AdMacro : AbstractMacro
    {
        public AdMacro() { }
        public AdMacro(int AdType, string Title, string Content) {
            this.AdType=AdType;
            this.Title=Title;
            this.Content=Content;
        }
        private int _AdType; public int AdType { get {return _AdType;} set { this._AdType=value;} }
        private string _Title; public string Title { get {return _Title;} set { this._Title=value;} }
        private string _Content; public string Content { get {return _Content;} set { this._Content=value;} }
        override public short MacroType {get {return 143;}}
        override protected AbstractMacro NewLocal(short type) {
            throw new ArgumentException("local " + type + "'s class does not exist");
        }
        /// <summary>
        /// The order is AdType, Title, Content; ReadImpl must match it exactly, because the strings
        /// carry no field markers.
        /// </summary>
        override public void WriteImpl(RudpBuffer buffer)  {
            MessageUtil.WriteInt32(buffer, AdType);
            MessageUtil.WriteString(buffer, Title);
            MessageUtil.WriteString(buffer, Content);
        }
        override public void ReadImpl(RudpBuffer buffer) { 
            AdType = MessageUtil.ReadInt32(buffer);
            Title = MessageUtil.ReadString(buffer);
            Content = MessageUtil.ReadString(buffer);
        }   
        public override bool Equals(object obj) {
            AdMacro tmp = obj as AdMacro;
            if (tmp==null) return false;
            // The strings compare with string.Equals, so null matches only null; AdType compares
            // by value.
            bool isEquals = new EqualsBuilder().IsEquals && AdType == tmp.AdType && string.Equals(Title, tmp.Title) && string.Equals(Content, tmp.Content);
            return isEquals;
        }
        public override int GetHashCode() {
            return new HashCodeBuilder().HashCode;
        }
        /// <summary>
        /// Null strings append nothing, which leaves an empty value after the equals sign.
        /// </summary>
        public override string ToString() {
        StringBuilder s = new StringBuilder();   
          s.Append("AdMacro [");
              s.Append("AdType = ");
              s.Append(AdType);
              s.Append(", ");
              s.Append("Title = ");
              s.Append(Title);
              s.Append(", ");
              s.Append("Content = ");
              s.Append(Content);
          s.Append("]");
          return s.ToString();
        }

     }
}
