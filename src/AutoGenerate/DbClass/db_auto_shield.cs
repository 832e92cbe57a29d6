namespace AutoGenerate.DbClass
{
	/// <summary>
	/// Keyed by the float DamagePercent, so a lookup needs that exact float value. Length is the
	/// collider length.
	/// </summary>
	public class db_auto_shield:db_base
	{

		
		/// <summary>
		/// 对外伤害百分比
		/// </summary>

		public float DamagePercent;
		
		/// <summary>
		/// 碰撞盒长度
		/// </summary>

		public float Length;
		/// <summary>
		/// Fields are filled after construction.
		/// </summary>
		public db_auto_shield()
		{
		}
		}
}
