using System;

namespace AutoGenerate.DbClass
{
/// <summary>
/// 月卡转换表
/// </summary>
	public class db_TokenExchange:db_base
	{

		
		/// <summary>
		/// 月卡转换类型
		/// </summary>

		public AutoGenerate.Type.TokenExchangeType TokenExchangeType;
		
		/// <summary>
		/// 初始化系数
		/// </summary>

		public float CoefInitial;
		
		/// <summary>
		/// 系数增量
		/// </summary>

		public float CoefDelta;
		
		/// <summary>
		/// 系数极限值
		/// </summary>

		public float CoefThreshold;
		/// <summary>
		/// The coefficient starts at CoefInitial, grows by CoefDelta and stops at CoefThreshold.
		/// For example, 1.0, 0.5 and 2.0 give 1.0, 1.5, 2.0, 2.0.
		/// </summary>
		public db_TokenExchange()
		{
		}
		}
}
