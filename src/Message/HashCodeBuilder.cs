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

        /// <summary>
        /// A hash of the elements in order, consistent with EqualsBuilder.ArrayEquals; 0 for null.
        /// </summary>
        public static int ArrayHash<T>(T[] a)
        {
            if (a == null)
            {
                return 0;
            }
            unchecked
            {
                int hash = 17;
                foreach (T e in a)
                {
                    hash = hash * 31 + (e == null ? 0 : e.GetHashCode());
                }
                return hash;
            }
        }
    }
}
