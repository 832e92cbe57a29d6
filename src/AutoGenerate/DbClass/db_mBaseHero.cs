/*
 * Record of four float fields, looked up by the float BaseLVFormBase.
 */
namespace AutoGenerate.DbClass
{
    public class db_mBaseHero : db_base
    {

		
		public float BaseLVFormBase;
		
		public float mBase;
		
		public float mHero;
		
		public float HeroLVavg;
		

    }
}
