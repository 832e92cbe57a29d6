using UnityEngine;

namespace Message
{
    /// <summary>
    /// 错误代码
    /// </summary>
    public enum GcSimpleMessageErrorCode : int
    {
        /// <summary>
        /// 成功
        /// </summary>
        OK = 0,

        /// <summary>
        /// 没找到指定的玩家
        /// </summary>
        NotFindPlayer = 1,

        /// <summary>
        /// 没找到指定的战斗
        /// </summary>
        NotFindBattle = 2,

        /// <summary>
        /// 玩家不在线
        /// </summary>
        NotOnline = 3,

        /// <summary>
        /// 玩家已经在线
        /// </summary>
        AlreadyOnline = 4,

        /// <summary>
        /// 玩家在线
        /// </summary>
        BattleTargetOnline = 5,

        /// <summary>
        /// 玩家正在战斗
        /// </summary>
        BattleTargetAlreadyFighting = 6,

        /// <summary>
        /// 已经有联盟了
        /// </summary>
        AlreadyHasClan = 7,
        
        /// <summary>
        /// 金币不足
        /// </summary>
        NotEnoughGold = 8,
    }
}
