/*
 * Collects db_skill_command records as they are added. GeDbByKey scans them in order for the first
 * with a matching Level.
 */
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
    public class db_skill_command_manager : db_manager_base
    {
        private readonly List<db_skill_command> _db_skill_commandList = new List<db_skill_command>();

		
        public override void AddDbData(db_base data)
        {
            _db_skill_commandList.Add(data as db_skill_command);
        }

        
        public List<db_skill_command> GetDataList()
        {
            return _db_skill_commandList;
        }


        public override db_base GeDbByKey(object key)
        {
            foreach (db_skill_command it in _db_skill_commandList)
            {
                // The key must be a boxed int. HeroTitle is ignored, so records sharing a Level
                // are not distinguished.
                if (it.Level.Equals(key))
                {
                    return it;
                }
            }
            return null;
        }

    }
}
