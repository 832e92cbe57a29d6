/*
 * Record for one LevelID, with map name, icon and reward strings, float additions and an int array
 * NextLevel. db_pve_info_manager keys it by LevelID.
 */
namespace AutoGenerate.DbClass
{
    public class db_pve_info : db_base
    {

		
		public int LevelID;
		
		public string MapName;
		
		public int[] NextLevel;
		
		public string levelIcon;
		
		public float GoldAddition;

		
		public float EnergyAddition;
		
		public int EventID;

		
		public string RewardOne;
		
		public string RewardTwo;
		
		public string RewardThree;
		

    }
}
