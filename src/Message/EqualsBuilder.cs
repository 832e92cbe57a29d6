namespace Message
{
    /// <summary>
    /// Collects field comparisons for Equals. With nothing appended two objects of the same
    /// message class count as equal.
    /// </summary>
    public class EqualsBuilder
    {
        private bool isEquals = true;

        public bool IsEquals
        {
            get { return isEquals; }
        }

        /// <summary>
        /// Two arrays are equal when both are null, or when they have the same length and equal
        /// elements in the same order.
        /// </summary>
        public static bool ArrayEquals<T>(T[] a, T[] b)
        {
            if (a == null || b == null)
            {
                return a == b;
            }
            if (a.Length != b.Length)
            {
                return false;
            }
            for (int i = 0; i < a.Length; i++)
            {
                if (!object.Equals(a[i], b[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
