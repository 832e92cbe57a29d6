namespace AutoGenerate.DbClass
{
	public class db_gold_mineSize:db_base
	{

		
		/// <summary>
		/// 等级
		/// </summary>

		public int Level;
		
		/// <summary>
		/// mesh和风格化总图的比例
		/// </summary>

		public float ScaleX;
		
		/// <summary>
		/// mesh和风格化总图的比率
		/// </summary>

		public float ScaleY;
		
		/// <summary>
		/// 影子mesh和风格化影子总图的比率
		/// </summary>

		public float ShadowScaleX;
		
		/// <summary>
		/// 影子mesh和风格化影子总图的比率
		/// </summary>

		public float ShadowScaleY;
		
		/// <summary>
		/// 影子位移x
		/// </summary>

		public float ShadowPosX;
		
		/// <summary>
		/// 影子位移y
		/// </summary>

		public float ShadowPosY;
		
		/// <summary>
		/// 影子位移z
		/// </summary>

		public float ShadowPosZ;
		
		/// <summary>
		/// 模型位移 x
		/// </summary>

		public float PosX;
		
		/// <summary>
		/// 模型位移 y
		/// </summary>

		public float PosY;
		
		/// <summary>
		/// 模型位移 z
		/// </summary>

		public float PosZ;
		/// <summary>
		/// Mesh and shadow scale and offset for each gold mine level, keyed by Level. Scale values
		/// multiply and Pos values offset the model.
		/// </summary>
		public db_gold_mineSize()
		{
		}
		}
}
