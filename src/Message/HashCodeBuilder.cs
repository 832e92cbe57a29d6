namespace Message
{
    /// <summary>
    /// Collects field hashes for GetHashCode, starting from 17. With nothing appended every
    /// instance hashes alike, which keeps it consistent with EqualsBuilder.
    /// </summary>
    public class HashCodeBuilder
    {
        private int hashCode = 17;

        public int HashCode
        {
            get { return hashCode; }
        }
    }
}
