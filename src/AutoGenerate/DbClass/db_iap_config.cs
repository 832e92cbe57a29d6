/*
 * Record of string and int fields, looked up by its type_id string in db_iap_config_manager.
 */
namespace AutoGenerate.DbClass
{
    public class db_iap_config : db_base
    {

		
		public string type_id;
		
		public string product_platform;
		
		public string product_id;
		
		public int gem;
		
		public string title;
		
		public int pp_money;
		
		public int item_type;
		
		public string item_param;
		

    }
}
