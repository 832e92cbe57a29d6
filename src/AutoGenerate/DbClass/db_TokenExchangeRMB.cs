namespace AutoGenerate.DbClass
{
	/// <summary>
	/// One currency pack keyed by ID, giving the crystal points, the price and the rebate amounts.
	/// </summary>
	public class db_TokenExchangeRMB:db_base
	{

		
		/// <summary>
		/// id
		/// </summary>

		public int ID;
		
		/// <summary>
		/// 水晶点券
		/// </summary>

		public float CrystalPoint;
		
		/// <summary>
		/// 人民币
		/// </summary>

		public float RMBPoint;
		
		/// <summary>
		/// 返利水晶点券
		/// </summary>

		public float CrystalReturnPoint;
		
		/// <summary>
		/// 返利冒险点券
		/// </summary>

		public float VipPointReturnPoint;
		/// <summary>
		/// Fields are filled after construction.
		/// </summary>
		public db_TokenExchangeRMB()
		{
		}
		}
}
