/*
 * Holds shared settings for the HTTP message layer: byte order, buffer sizes, and the retry,
 * batching and timing limits that NetMessageCenter reads. Timing values are in milliseconds.
 */
namespace Rudp
{
    public sealed class RhttpConfig
    {
        /// <summary>
        /// Durations in milliseconds: 90000 is 90 s, 120000 is 2 min, 1320000 is 22 min and 160000
        /// is 160 s.
        /// </summary>
        public const long MillionSecondsToSend = 90000L;
		public const long MillionSecondsToInactinvePlayer = 120000L;

        public const long MillionSecondsToKickOutPlayer = 1320000L;
        public const long MillionSecondsToHeartBeat = 160000L;
		
        /// <summary>
        /// 使用小端传输
        /// </summary>
        public static bool LITTLE_ENDIAN = true;

        /// <summary>
        /// 默认请求缓存大小10KB
        /// </summary>
        public static int MESSAGE_MAX_LENGTH = 1024 * 10;

        /// <summary>
        /// 默认Message游戏中通信消息的大小
        /// </summary>
        public static int INGAME_MESSAGE_MAX_LENGTH = 2048;        
        
        /// <summary>
        /// 初始化的缓冲区的大小
        /// </summary>
        public static int NET_MESSAGE_BUFF_INIT_LENGTH = MESSAGE_MAX_LENGTH;
        
        /// <summary>
        /// 最大重发次数
        /// </summary>
        public static int NET_MESSAGE_MAX_RE_SEND_TIMES = 1;
        
        /// <summary>
        /// The batch is flushed once the current buffer holds this many messages.
        /// </summary>
        public static int NET_MESSAGE_MAX_STORE_COUNT_TO_SEND = 1000;
        
        /// <summary>
        /// 60000 ms. Queued messages older than one minute since the last send are flushed by
        /// Update.
        /// </summary>
        public static int NET_MESSAGE_MAX_STORE_TIME = 1000 * 60;
    }
}
