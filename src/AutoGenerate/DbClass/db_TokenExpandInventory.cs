namespace AutoGenerate.DbClass
{
	/// <summary>
	/// The cost of one inventory expansion step, keyed by ID.
	/// </summary>
	public class db_TokenExpandInventory:db_base
	{

		
		/// <summary>
		/// 序列id
		/// </summary>

		public int ID;
		
		/// <summary>
		/// 扩容价格
		/// </summary>

		public int ExpandTokenCost;
		public db_TokenExpandInventory()
		{
		}
		}
}
