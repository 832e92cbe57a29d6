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
    }
}
