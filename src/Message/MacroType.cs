namespace Message
{
	/// <summary>
	/// 宏类型列表
	/// </summary>
	internal sealed class MacroType
	{	
		/// <summary>
		/// 玩家角色宏
		/// </summary>
		public const short ROLE_RECORD_MACRO = 101;
		
	
		/// <summary>
		/// 玩家拥有英雄信息
		/// </summary>
		public const short RECORD_HERO_INFO_MACRO = 102;
		
	
		/// <summary>
		/// 玩家拥有装备信息
		/// </summary>
		public const short RECORD_EQUIPMENT_INFO_MACRO = 103;
		
	
		/// <summary>
		/// 玩家已通关副本关卡信息
		/// </summary>
		public const short RECORD_STAGE_LEVEL_INFO_MACRO = 104;
		
	
		/// <summary>
		/// 玩家拥有建筑信息
		/// </summary>
		public const short RECORD_BUILDING_INFO_MACRO = 105;
		
	
		/// <summary>
		/// 玩家拥有资源产出信息
		/// </summary>
		public const short RECORD_RESOURCE_PRODUCING_MACRO = 106;
		
	
		/// <summary>
		/// 玩家拥有兵种正在生产信息
		/// </summary>
		public const short RECORD_TROOP_PRODUCING_MACRO = 107;
		
	
		/// <summary>
		/// 玩家拥有兵种已生产的信息
		/// </summary>
		public const short RECORD_TROOP_PRODUCED_MACRO = 108;
		
	
		/// <summary>
		/// 玩家拥有兵种科技信息
		/// </summary>
		public const short RECORD_TROOP_TECHNOLOGY_MACRO = 109;
		
	
		/// <summary>
		/// 玩家拥有兵种信息
		/// </summary>
		public const short RECORD_TROOP_INFO_MACRO = 110;
		
	
		/// <summary>
		/// 玩家int数组
		/// </summary>
		public const short RECORD_INT_VALUE_MACRO = 112;
		
	
		/// <summary>
		/// 玩家掉落的兵种信息
		/// </summary>
		public const short DROPED_TROOP_INFO_MACRO = 113;
		
	
		/// <summary>
		/// 玩家掉落的英雄信息
		/// </summary>
		public const short DROPED_HERO_INFO_MACRO = 114;
		
	
		/// <summary>
		/// 战报
		/// </summary>
		public const short BATTLE_REPORT_MACRO = 115;
		
	
		/// <summary>
		/// 战报简讯宏
		/// </summary>
		public const short BATTLE_REPORT_LOG_MACRO = 116;
		
	
		/// <summary>
		/// 玩家额外信息
		/// </summary>
		public const short PLAYER_INFO_MACRO = 117;
		
	
		/// <summary>
		/// 玩家杂项信息
		/// </summary>
		public const short RECORD_SUNDRY_MACRO = 118;
		
	
		/// <summary>
		/// 玩家字符创数组
		/// </summary>
		public const short RECORD_STRING_VALUE_MACRO = 119;
		
	
		/// <summary>
		/// 工会信息
		/// </summary>
		public const short CLAN_INFO_MACRO = 120;
		
	
		/// <summary>
		/// 工会聊天信息
		/// </summary>
		public const short CLAN_MESSAGE_CHAT_MACRO = 121;
		
		/// <summary>
		/// This constant is declared between 121 and 122 but takes the value 134. New constants
		/// must avoid every value already in use, not just follow the last one in the file, or the
		/// factory switch will fail to compile.
		/// </summary>
		public const short CLAN_MESSAGE_EVENT_MACRO = 134;
		
	
		/// <summary>
		/// 捐赠信息
		/// </summary>
		public const short DONATE_MACRO = 122;
		
	
		/// <summary>
		/// 邀请发来的工会邀请信息
		/// </summary>
		public const short INVITED_MESSAGE_MACRO = 123;
		
	
		/// <summary>
		/// 事件消息
		/// </summary>
		public const short EVENT_MACRO = 124;
		
	
		/// <summary>
		/// 玩家额外信息
		/// </summary>
		public const short PLAYER_SELF_INFO_MACRO = 125;
		
	
		/// <summary>
		/// 成就数据
		/// </summary>
		public const short ACHIEVEMENT_DATA_MACRO = 126;
		
	
		/// <summary>
		/// 成就简讯
		/// </summary>
		public const short ACHIEVEMENT_MACRO = 127;
		
	
		/// <summary>
		/// 玩家排行榜
		/// </summary>
		public const short PLAYER_RANKINGS_MACRO = 128;
		
	
		/// <summary>
		/// 联盟排行榜
		/// </summary>
		public const short ALLIANCE_RANKINGS_MACRO = 129;
		
	
		/// <summary>
		/// 工会邀请资格消息
		/// </summary>
		public const short INVITED_PLAYER_MACRO = 130;
		
	
		/// <summary>
		/// 受损建筑
		/// </summary>
		public const short DAMAGED_BUILDING_MACRO = 131;
		
	
		/// <summary>
		/// 盟友驻军
		/// </summary>
		public const short ALLIANCE_TROOP_MACRO = 132;
		
	
		/// <summary>
		/// 装备随机出来的属性
		/// </summary>
		public const short EQUIPMENT_PROPERTY_MACRO = 133;
		
	
		/// <summary>
		/// 建筑移动
		/// </summary>
		public const short MOVE_BUILDING_MACRO = 135;
		
	
		/// <summary>
		/// 未处理装备记录
		/// </summary>
		public const short UNTREATED_EQUIP_MACRO = 136;
		
	
		/// <summary>
		/// 任务
		/// </summary>
		public const short QUEST_MACRO = 137;
		
	
		/// <summary>
		/// 活动任务
		/// </summary>
		public const short ACTIVITY_QUEST_MACRO = 138;
		
	
		/// <summary>
		/// 公告
		/// </summary>
		public const short NOTICE_MACRO = 139;
		
	
		/// <summary>
		/// 活动公告
		/// </summary>
		public const short ACTIVITY_NOTICE_MACRO = 140;
		
	
		/// <summary>
		/// 活动奖励
		/// </summary>
		public const short ACTIVITY_BONUS_MACRO = 141;
		
	
		/// <summary>
		/// 活动排行榜
		/// </summary>
		public const short ACTIVITY_PLAYER_RANKINGS_MACRO = 142;
		
	
		/// <summary>
		/// 广告
		/// </summary>
		public const short AD_MACRO = 143;
		
	
		/// <summary>
		/// Buff效果
		/// </summary>
		public const short BUFF_EFFECTOR_MACRO = 144;
		
	
		/// <summary>
		/// Buff
		/// </summary>
		public const short BUFF_MACRO = 145;
		
		
		/**
         * 宏类型列表
         */
		public MacroType ()
		{
		}
	}
}
