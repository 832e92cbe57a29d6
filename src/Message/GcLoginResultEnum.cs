using UnityEngine;
using Rudp;
using Message;

namespace Message
{
    /// <summary>
    /// 登陆时服务器返回的状态
    /// </summary>
    public enum GcLoginResultEnum : int
    {
        /// <summary>
        /// 登陆成功
        /// </summary>
        ok = 0,
        /// <summary>
        /// 被打
        /// </summary>
        beAttacked,
        /// <summary>
        /// 新玩家
        /// </summary>
        newPlayer,
        /// <summary>
        /// 错误的客户端版本
        /// </summary>
        wrongVersion,
        /// <summary>
        /// 已经登陆
        /// </summary>
        alreadyLogin,
        /// <summary>
        /// GM锁定了，不允许登陆
        /// </summary>
        gmLocked = 7,
    }
}
