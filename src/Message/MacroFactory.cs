/*
 * Turns a numeric macro type code into a new, empty instance of the matching macro class. NewMacro
 * switches on the MacroType constants and calls each class's parameterless constructor, so every
 * class listed needs one. The returned object has default property values, and filling it is left
 * to the caller. Each shown macro class returns from its MacroType property the same constant that
 * maps to it here, so a code taken from an instance recreates the same class. Codes with no case
 * throw ArgumentException.
 */
using System;

namespace Message
{
	/// <summary>
	/// 宏工厂
	/// </summary>
	internal sealed class MacroFactory
	{		
		/**
		 * 宏工厂
		 */
		public MacroFactory ()
		{
		}
	
        /// <summary>
        /// 根据协议类型创建出对应的消息宏
        /// </summary>
        /// <remarks>
        /// 如果相应的协议类型不存在,函数必须要抛出异常</remarks>
        /// <param name="type">协议类型编号</param>
        /// <returns>消息宏的实例</returns>
        internal static AbstractMacro NewMacro(short type)
        {
            // Case labels are compile-time constants and must be distinct, so two MacroType
            // constants with the same value would stop this switch from compiling. Example: type
            // 131 returns a new DamagedBuildingMacro, whose MacroType again yields 131.
            switch (type)
            {
                case MacroType.ROLE_RECORD_MACRO: return new RoleRecordMacro();
                case MacroType.RECORD_HERO_INFO_MACRO: return new RecordHeroInfoMacro();
                case MacroType.RECORD_EQUIPMENT_INFO_MACRO: return new RecordEquipmentInfoMacro();
                case MacroType.RECORD_STAGE_LEVEL_INFO_MACRO: return new RecordStageLevelInfoMacro();
                case MacroType.RECORD_BUILDING_INFO_MACRO: return new RecordBuildingInfoMacro();
                case MacroType.RECORD_RESOURCE_PRODUCING_MACRO: return new RecordResourceProducingMacro();
                case MacroType.RECORD_TROOP_PRODUCING_MACRO: return new RecordTroopProducingMacro();
                case MacroType.RECORD_TROOP_PRODUCED_MACRO: return new RecordTroopProducedMacro();
                case MacroType.RECORD_TROOP_TECHNOLOGY_MACRO: return new RecordTroopTechnologyMacro();
                case MacroType.RECORD_TROOP_INFO_MACRO: return new RecordTroopInfoMacro();
                case MacroType.RECORD_INT_VALUE_MACRO: return new RecordIntValueMacro();
                case MacroType.DROPED_TROOP_INFO_MACRO: return new DropedTroopInfoMacro();
                case MacroType.DROPED_HERO_INFO_MACRO: return new DropedHeroInfoMacro();
                case MacroType.BATTLE_REPORT_MACRO: return new BattleReportMacro();
                case MacroType.BATTLE_REPORT_LOG_MACRO: return new BattleReportLogMacro();
                case MacroType.PLAYER_INFO_MACRO: return new PlayerInfoMacro();
                case MacroType.RECORD_SUNDRY_MACRO: return new RecordSundryMacro();
                case MacroType.RECORD_STRING_VALUE_MACRO: return new RecordStringValueMacro();
                case MacroType.CLAN_INFO_MACRO: return new ClanInfoMacro();
                case MacroType.CLAN_MESSAGE_CHAT_MACRO: return new ClanMessageChatMacro();
				// CLAN_MESSAGE_EVENT_MACRO has the value 134, so the cases do not follow numeric
				// order; the switch matches on value, so order has no effect.
				case MacroType.CLAN_MESSAGE_EVENT_MACRO: return new ClanMessageEventMacro();
                case MacroType.DONATE_MACRO: return new DonateMacro();
                case MacroType.INVITED_MESSAGE_MACRO: return new InvitedMessageMacro();
                case MacroType.EVENT_MACRO: return new EventMacro();
                case MacroType.PLAYER_SELF_INFO_MACRO: return new PlayerSelfInfoMacro();
                case MacroType.ACHIEVEMENT_DATA_MACRO: return new AchievementDataMacro();
                case MacroType.ACHIEVEMENT_MACRO: return new AchievementMacro();
                case MacroType.PLAYER_RANKINGS_MACRO: return new PlayerRankingsMacro();
                case MacroType.ALLIANCE_RANKINGS_MACRO: return new AllianceRankingsMacro();
                case MacroType.INVITED_PLAYER_MACRO: return new InvitedPlayerMacro();
                case MacroType.DAMAGED_BUILDING_MACRO: return new DamagedBuildingMacro();
                case MacroType.ALLIANCE_TROOP_MACRO: return new AllianceTroopMacro();
                case MacroType.EQUIPMENT_PROPERTY_MACRO: return new EquipmentPropertyMacro();
				case MacroType.MOVE_BUILDING_MACRO: return new MoveBuildingMacro();
				case MacroType.UNTREATED_EQUIP_MACRO: return new UntreatedEquipMacro();
                case MacroType.QUEST_MACRO: return new QuestMacro();
                case MacroType.ACTIVITY_QUEST_MACRO: return new ActivityQuestMacro();
                case MacroType.NOTICE_MACRO: return new NoticeMacro();
                case MacroType.ACTIVITY_NOTICE_MACRO: return new ActivityNoticeMacro();
                case MacroType.ACTIVITY_BONUS_MACRO: return new ActivityBonusMacro();
                case MacroType.ACTIVITY_PLAYER_RANKINGS_MACRO: return new ActivityPlayerRankingsMacro();
                case MacroType.AD_MACRO: return new AdMacro();
                case MacroType.BUFF_EFFECTOR_MACRO: return new BuffEffectorMacro();
                case MacroType.BUFF_MACRO: return new BuffMacro();
            }
            // Reached for any code without a case, including 111, which no MacroType constant
            // uses. The message carries the code, for example "macro[111] does not exist".
            throw new ArgumentException("macro[" + type + "] does not exist");
        }
	}
}
