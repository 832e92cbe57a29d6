using System;

namespace AutoGenerate.DbClass
{
	/// <summary>
	/// Projectile settings keyed by BulletName. Per its field note, AirResistance is the reduction
	/// constant used when the vertical speed is computed.
	/// </summary>
	public class db_bullet_settings:db_base
	{

		
		/// <summary>
		/// BulletName
		/// </summary>

		public AutoGenerate.Type.BulletName BulletName;
		
		/// <summary>
		/// 飞行速度
		/// </summary>

		public float BulletSpeed;
		
		/// <summary>
		/// 自动计算垂直分速度的折减常数
		/// </summary>

		public float AirResistance;
		
		/// <summary>
		/// 弹道类型
		/// </summary>

		public AutoGenerate.Type.BulletType BulletType;
		/// <summary>
		/// Fields are filled after construction.
		/// </summary>
		public db_bullet_settings()
		{
		}
		}
}
