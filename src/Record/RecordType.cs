using Message;
using UnityEngine;

namespace Record
{
    /// <summary>
    /// 记录的类型
    /// </summary>
    public enum RecordType
    {
        /// <summary>
        /// 关卡
        /// </summary>
        RecordStageLevelInfo,
        /// <summary>
        /// 装备
        /// </summary>
        RecordEquipmentInfo,
        /// <summary>
        /// 英雄
        /// </summary>
        RecordHeroInfo,
        /// <summary>
        /// 记录可变属性
        /// </summary>
        RecordIntValue,
        /// <summary>
        /// 玩家信息
        /// </summary>
        RoleRecord,
        /// <summary>
        /// 建筑
        /// </summary>
        RecordBuildingInfo,
        /// <summary>
        /// 生产资源
        /// </summary>
        RecordResourceProducing,
        /// <summary>
        /// 生产兵种
        /// </summary>
        RecordTroopProducing,
        /// <summary>
        /// 已经生产的兵
        /// </summary>
        RecordTroopProduced,
        /// <summary>
        /// 兵种
        /// </summary>
        RecordTroopInfo,
        /// <summary>
        /// 兵种科技
        /// </summary>
        RecordTroopTechnology,
        /// <summary>
        /// 记录字符串属性
        /// </summary>
        RecordStringValue,
        /// <summary>
        /// 杂项
        /// </summary>
        RecordSundry,

        /// <summary>
        /// 事件数据
        /// </summary>
        EventDataLocal,

        /// <summary>
        /// 战斗记录
        /// </summary>
        RecordBattleLogData,

        /* 成就系统纪录 */
        RecordAchievement,  //成就完成进度
        /// <summary>
        /// RecordAchievement, RecordAchievementList and RecordAchievementData take consecutive
        /// implicit values, so moving one changes the numbers of all the later kinds.
        /// </summary>
        RecordAchievementList,  //成就状态列表
        /// <summary>
        /// Every member here is numbered by position from 0, so inserting a kind in the middle
        /// changes the value of each kind after it.
        /// </summary>
        RecordAchievementData,  //成就属性列表

        /* 账户记录 */
        RecordAccount,

        /* 网络属性 */
        RecordNetwork,

        // 最后需要RecordType.Count大小
        Count,
    }
}
