/*
 * Costs, sizes and removal time for one ObstacleType, which db_obstacle_defines_manager uses as
 * the lookup key.
 */
using AutoGenerate.Type;

namespace AutoGenerate.DbClass
{
    public class db_obstacle_defines : db_base
    {

		
		public ObstacleType ObstacleType;
		
		public int ObstacleSize;
		
		public int BlockSize;
		
		public CostType CostType;
		
		public int Cost;
		
		public int RemoveTime;
		

    }
}
