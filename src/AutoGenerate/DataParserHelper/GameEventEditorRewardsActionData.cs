/*
 * Turns db_RewardsAction rows into GameEventEditorRewardsAction records and moves those records to
 * and from a binary stream. Rows pass through FillDbData into db_manager. WriteProperties then
 * turns each stored row into a record in GameEventEditorRewardsActionList, which lookups and
 * Serialize read. DeSerialize rebuilds the list straight from a stream and leaves db_manager
 * untouched.
 */
using AutoGenerate.DbClass;
using AutoGenerate.Data;
using System.Collections.Generic;
using System.IO;


namespace AutoGenerate.DataParserHelper
{
	[System.Serializable]
	public class GameEventEditorRewardsActionData : DataBase
	{
		public db_RewardsAction_manager db_manager = new db_RewardsAction_manager ();
		public List<GameEventEditorRewardsAction> GameEventEditorRewardsActionList = new List<GameEventEditorRewardsAction>();
	
		public GameEventEditorRewardsActionData ():base(){
		}
	
		public GameEventEditorRewardsActionData(DataManager manager):base(manager){
		}
		
		public override void FillDbData (List<db_base> dbs)
		{
			// The foreach casts each db_base to db_RewardsAction, so an element of any other type
			// throws InvalidCastException partway through, after earlier rows have already been
			// added to db_manager.
			foreach (db_RewardsAction db in dbs) {
				db_manager.AddDbData (db);
			}
		}
		
		public override void WriteProperties ()
		{
			GameEventEditorRewardsActionList.Clear ();
			List<db_RewardsAction> dbList = db_manager.GetDataList ();
			foreach (db_RewardsAction db in dbList) {
				GameEventEditorRewardsAction p = new GameEventEditorRewardsAction();
				p.FillByDb(db);
				GameEventEditorRewardsActionList.Add (p);
			}
		}
	
		public GameEventEditorRewardsAction GetPropertyByKeyName(int key)
		{
			// Linear scan by ActionType; when two records share an ActionType, only the first one
			// in list order is ever returned.
			GameEventEditorRewardsAction p = GameEventEditorRewardsActionList.Find(tmp=>tmp.ActionType == key);
			
			return p;
		}
		public override void Serialize (MemoryStream stream)
		{
			RecordHelper.WriteShort(stream, (short) GameEventEditorRewardsActionList.Count);
			foreach (GameEventEditorRewardsAction record in GameEventEditorRewardsActionList)
			{
				record.Serialize(stream);
			}
		}
	
		public override void DeSerialize (MemoryStream stream)
		{
			int size = RecordHelper.ReadShort(stream);
			GameEventEditorRewardsActionList = new List<GameEventEditorRewardsAction>();
			for (int i = 0; i < size; i++)
			{
				GameEventEditorRewardsAction record = new GameEventEditorRewardsAction();
				record.DeSerialize(stream);
				GameEventEditorRewardsActionList.Add(record);
			}
		}
	}
}
