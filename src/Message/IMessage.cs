using System;
using Rudp;
using UnityEngine;

namespace Message
{
    /// <remarks>
    /// 所有消息的接口
    /// </remarks>
    public interface IMessage
    {
        /// <summary>
        /// 消息类型
        /// </summary>
        short Type { get; }

        /// <summary>
        /// 消息类型名字
        /// </summary>
        string TypeName { get; }
    }

    /// <remarks>
    /// 在游戏状态中处理的消息
    /// </remarks>
    public interface IInGameMessage : IMessage
    {
        /// <summary>
        /// 读出数据
        /// </summary>
        void Read(RudpBuffer buffer);

        /// <summary>
        /// 写入数据
        /// </summary>
        void Write(RudpBuffer buffer);
    }
}
