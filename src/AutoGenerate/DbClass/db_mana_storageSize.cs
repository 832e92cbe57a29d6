/*
 * Per-level float values for scale, shadow scale, shadow position and position, each split by
 * axis. db_mana_storageSize_manager finds a record by Level.
 */
namespace AutoGenerate.DbClass
{
    public class db_mana_storageSize : db_base
    {

		
		public int Level;
		
		public float ScaleX;
		
		public float ScaleY;

		
		public float ShadowScaleX;
		
		public float ShadowScaleY;

		
		public float ShadowPosX;
		
		public float ShadowPosY;
		
		public float ShadowPosZ;

		
		public float PosX;
		
		public float PosY;
		
		public float PosZ;
		

    }
}
