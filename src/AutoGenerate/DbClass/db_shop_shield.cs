/*
 * Record of an int ID with float length and cooldown and an int cost, found by ID.
 */
namespace AutoGenerate.DbClass
{
    public class db_shop_shield : db_base
    {

		
		public int ID;
		
		public float Length;
		
		public float CoolDown;
		
		public int Cost;
		

    }
}
