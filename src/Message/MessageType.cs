/*
 * Gives each network message type a fixed 16-bit code as a named constant; LoginHelper, for
 * example, passes CG_LOGIN_BY_TOKEN to MessageFactory.NewMessage. Codes are grouped by hundreds,
 * and the section comments name each group. Many CG_ names are followed by a GC_ name with the
 * same suffix one value higher. The numbering has gaps, and the last four names repeat earlier
 * values.
 */
namespace Message{
/// <summary>
/// Holds only const fields. C# copies const values into every place that uses them, so renumbering
/// a code means rebuilding everything that refers to it.
/// </summary>
public sealed class MessageType
{
		/// <summary>
		/// Every value here must fit in a short (at most 32767). The compiler does not reject two
		/// names with the same number, so reusing a value makes the two message types
		/// indistinguishable.
		/// </summary>
		public const short CG_LOGIN_BY_TOKEN 				= 101;
        public const short GC_LOGIN_RESULT 					= 102;
        public const short CG_REQUEST_ALL_INFO 				= 103;
        public const short GC_ALL_INFO 						= 104;
        public const short CG_ALL_INFO 						= 105;
        public const short CG_RECORD_SUNDRY_INFO 			= 106;
        /// <summary>
        /// 107 has no name in this class; code that loops over a numeric range must not assume
        /// every value in it is defined.
        /// </summary>
        public const short CG_RECORD_HERO_INFO 				= 108;
        public const short CG_RECORD_EQUIPMENT_INFO 		= 109;
        public const short CG_RECORD_STAGE_LEVEL_INFO 		= 110;
        /// <summary>
        /// 113 and 114 are also unnamed, so this block jumps from 112 to 115.
        /// </summary>
        public const short CG_MOVE_BUILDING 		        = 111;
        public const short CG_RECORD_RESOURCE_PRODUCING 	= 112;
        public const short CG_CHANGE_ACTIVE_HERO 	        = 115;
        public const short CG_ROLE_RECORD_EQUIPMENT_LIST	= 116;
        /// <summary>
        /// Four consecutive codes, 117 to 120, differ only by their value-type suffix: int, short,
        /// byte and int array.
        /// </summary>
        public const short CG_COMMON_FILED_CHANGED_INT   	= 117;
        public const short CG_COMMON_FILED_CHANGED_SHORT   	= 118;
        public const short CG_COMMON_FILED_CHANGED_BYTE 	= 119;
        public const short CG_COMMON_FILED_CHANGED_INT_ARRAY = 120;
        public const short GC_SIMPLE_MESSAGE 				= 121;
        public const short CG_REMOVE_RECORD_DATA			= 122;
        public const short CG_PLAYER_QUIT					= 123;
        public const short GC_PLAYER_BE_ATTACKED			= 124;
        public const short CG_RECORD_SUNDRY					= 125;
        public const short GC_KICK_OUT						= 126;
        public const short CG_CHANGE_NICK_NAME              = 127;
        public const short GC_RECORD_HERO_INFO              = 128;
        public const short GC_TROOP_INFO                    = 129;
        public const short GC_RESOURCE_INFO                 = 130;
        public const short CG_ROLEMAX_EQUIPMENT_COUNT       = 131;
        public const short CG_HEARTBEAT                     = 132;
        public const short CG_PLAYER_EVENT_RECORD           = 133;
        /// <summary>
        /// Two CG_/GC_ pairs, each request code followed by its GC_ partner one higher: 134 with
        /// 135, and 136 with 137.
        /// </summary>
        public const short CG_BIND_USER_PASSWORD            = 134;
        public const short GC_BIND_USER_PASSWORD            = 135;
        public const short CG_BIND_OLD_USER_PASSWORD        = 136;
        public const short GC_BIND_OLD_USER_PASSWORD        = 137;

        /// <summary>
        /// 138 to 143 run without gaps; 144 has no name before the building codes that start at
        /// 145.
        /// </summary>
        public const short CG_FINISH_RESEACH                = 138;
        public const short CG_START_RESEACH                 = 139;
        public const short CG_CANCEL_RESEACH                = 140;
        public const short CG_MODIFY_TRAIN                  = 141;

        public const short CG_FINISH_TRAIN                  = 142;
        public const short CG_CRYSTAL_COST                  = 143;

        /// <summary>
        /// Five building codes, 145 to 149, covering create, remove, start and cancel upgrade, and
        /// finish.
        /// </summary>
        public const short CG_CREATE_BUILDING               = 145;
        public const short CG_REMOVE_BUILDING               = 146;
        public const short CG_START_UPGRADE_BUILDING        = 147;
        public const short CG_CANCEL_UPGRADE_BUILDING       = 148;
        public const short CG_BUILD_OR_UPGRADE_FINISH       = 149;

        public const short GC_NOTICE_PLAYER_EXP             = 150;

        /// <summary>
        /// 153 and 154 form another adjacent CG_/GC_ pair sharing one suffix.
        /// </summary>
        public const short CG_ACHIEVEMENT_DATA           	= 151;
        public const short CG_ACHIEVEMENT_CHANGE            = 152;
        public const short CG_GET_NICK_NAME_NOT_LOGIN       = 153;
        public const short GC_GET_NICK_NAME_NOT_LOGIN       = 154;

        public const short CG_GET_PLAYER_RANKINGS           = 155;
        public const short GC_PLAYER_RANKINGS               = 156;
        public const short CG_HERO_ADD_EXP_COST             = 157;

        /// <summary>
        /// 158 to 162 mix CG_ and GC_ names without strict pairing; 161 shares the suffix of 158.
        /// </summary>
        public const short CG_BUY_SHIELD                    = 158;
        public const short CG_CANCEL_SHIELD                 = 159;
        public const short GC_SHILED_UPDATE                 = 160;
        public const short GC_BUY_SHIELD_RESULT             = 161;
        public const short GC_ROLE_INFO_UPDATED             = 162;


        /// <summary>
        /// 163 to 172 run without gaps; only CG_DEAL_WITH_NEW_EQUIPMENT (166) has a GC_ partner
        /// with a matching suffix, at 168, not at 167.
        /// </summary>
        public const short CG_UNTREATED_EQUIPMENT			  = 163;
        public const short CG_DELETE_UNTREATED_EQUIPMENT	  = 164;
        public const short CG_SELL_EQUIPMENT				  = 165;
        public const short CG_DEAL_WITH_NEW_EQUIPMENT		  = 166;
        public const short GC_UPDATE_UNTREATED_EQUIPMENT_BY_TYPE = 167;
        public const short GC_DEAL_WITH_NEW_EQUIPMENT_RESULT  = 168;
        public const short CG_DEAL_WITH_EQUIPMENT_IN_BAG	  = 169;
        public const short GC_DELETE_EQUIPMENT_IN_BAG		  = 170;
        public const short GC_UPDATE_EQUIPMENT_IN_BAG		  = 171;
        public const short CG_CREATE_EQUIP_BY_NAME            = 172;

        /// <summary>
        /// 173 to 179 end this range; the next group starts at 201 and leaves 180 to 200 unnamed.
        /// </summary>
        public const short CG_GET_ACTIVITY_PLAYER_RANKINGS    = 173;
        public const short GC_ACTIVITY_PLAYER_RANKINGS        = 174;
        public const short GC_VIP_INFO                        = 175;
        public const short CG_SKIP_TUTORIAL                   = 176;
        public const short GC_TITLE_INFO                      = 177;
        public const short CG_SET_CURRENT_TITLE               = 178;
        public const short GC_SET_CURRENT_TITLE_RESULT        = 179;

////////////////////////////  部落相关 ////////////////////////////
        public const short CG_REPORT_BATTLE                     = 201;
        /// <summary>
        /// 202 has no name in this group; CG_MARCH_ATTACK_TARGET_BY_ID (211) and
        /// GC_ATTACK_TARGET_INFO (204) also have alias names at the end of the class.
        /// </summary>
        public const short CG_BATTLE_OP_INFO                    = 203;
        public const short GC_ATTACK_TARGET_INFO                = 204;
        public const short CG_GET_EQUIPMENT                     = 205;
        public const short GC_GET_EQUIPMENT                     = 206;
        public const short GC_REFRESH_BATTLE_REPORT_LOG         = 207;
        public const short CG_GET_BATTLE_REPLAY                 = 208;
        public const short GC_BATTLE_REPLAY                     = 209;
        public const short GC_NEW_EQUIPMENT_LIST                = 210;
        public const short CG_MARCH_ATTACK_TARGET_BY_ID         = 211;
        public const short CG_MARCH_ATTACK_TARGET_BY_NAME       = 212;
        public const short GC_FIND_PLAYER_INFOS                 = 213;
        public const short CG_GET_PLAYER_DETAILS                = 214;
        public const short GC_GET_PLAYER_DETAILS                = 215;
        public const short CG_REQUEST_BATTLE_LOGS               = 216;
        public const short CG_BATTLE_LOG_READ_STATUS            = 217;
        public const short CG_REVENGE                           = 218;
        public const short GC_TARGET_CAN_NOT_ATTACK_NOW         = 219;
        public const short GC_REPORT_BATTLE_SUC                 = 220;
        public const short CG_CANCEL_BATTLE                     = 221;
        public const short CG_CONSOLE_GAME_BATTLE               = 222;
        public const short CG_CLEAR_CLAN_TROOP                  = 223;
        public const short GC_REVENGE_RESULT                    = 224;
        public const short CG_ATTACK_APPOINT_TARGET             = 225;

////////////////////////////  联盟相关 ////////////////////////////
        public const short CG_CLAN_OPERATION                        = 301;
        /// <summary>
        /// Gaps at 304, 309, 316, 317 and 320 leave those values unnamed in the 301 group.
        /// </summary>
        public const short GC_CLAN_OPERATION_RESULT                 = 302;
        public const short GC_CLAN_MESSAGE                          = 303;
        public const short GC_DONATE_STATE                          = 305;
        public const short CG_DONATE                                = 306;
        public const short GC_DONATE_RESULT                         = 307;
        public const short CG_INVITE_JOIN_CLAN                      = 308;
        public const short CG_CREATE_CLAN                           = 310;
        public const short CG_GET_CLAN_LIST                         = 311;
        public const short GC_CLAN_LIST                             = 312;
        public const short CG_GET_CLAN_MEMBER_LIST                  = 313;
        public const short GC_CLAN_MEMEBER_LIST                     = 314;
        public const short CG_GET_CLAN_MESSAGE                      = 315;
        public const short CG_MODIFY_CLAN                           = 318;
        public const short GC_BE_DONATED                            = 319;
        public const short GC_CLAN_MEMBER_INFO_UPDATED              = 321;
        public const short GC_SELF_CLAN_INFO                        = 322;
        public const short GC_INVITED_MESSAGE_LIST                  = 323;
        public const short CG_GET_ALLIANCE_RANKINGS                 = 324;
        public const short GC_ALLIANCE_RANKINGS                     = 325;
        public const short CG_GET_CLAN_DETAIL_INFO_BY_PLAYER_ID     = 326;
        public const short CG_GET_CLAN_DETAIL_INFO_BY_CLAN_ID       = 327;
        public const short GC_CLAN_DETAIL_INFO                      = 328;
        public const short CG_GET_INVITED_PLAYER_LIST               = 329;
        public const short GC_INVITED_PLAYER_LIST_RESULT            = 330;
////////////////////////////  充值 ////////////////////////////
        public const short CG_CHECK_IAP                             = 401;
        /// <summary>
        /// Each provider usually takes a run of codes: a CG_ check, a GC_ result one higher and
        /// sometimes a CG_ cancel after that, for example 428, 429 and 430. 406 is unnamed, and 403
        /// has no GC_ result partner.
        /// </summary>
        public const short GC_CHECK_IAP_RESULT                      = 402;
        public const short CG_FAKE_CHECK_IAP                        = 403;
        public const short CG_P_P_CHECK_IAP                         = 404;
        public const short GC_P_P_CHECK_IAP_RESULT                  = 405;
        public const short CG_UC_ANDROID_CHECK_IAP                  = 407;
        public const short GC_UC_ANDROID_CHECK_IAP_RESULT           = 408;
        public const short CG_NINE_ONE_CHECK_IAP                    = 409;
        public const short GC_NINE_ONE_CHECK_IAP_RESULT             = 410;
        public const short CG_NINE_ONE_CANCEL_IAP                   = 411;
        public const short CG_TBT_CHECK_IAP                         = 412;
        public const short GC_TBT_CHECK_IAP_RESULT                  = 413;
        public const short GC_CHARGE_COUNT                          = 414;
        public const short CG_LAOHU_CHECK_IAP                       = 415;
        public const short GC_LAOHU_CHECK_IAP_RESULT                = 416;
        public const short CG_LAOHU_CANCEL_IAP                      = 417;
        public const short CG_QIHOO_CHECK_IAP                       = 418;
        public const short GC_QIHOO_CHECK_IAP_RESULT                = 419;
        public const short CG_QIHOO_CANCEL_IAP                      = 420;
        /// <summary>
        /// 421 is the only GC_ code in this group that is not a check result.
        /// </summary>
        public const short GC_QIHOO_REFRESH_ACCESS_TOKEN            = 421;
        public const short CG_XIAOMI_CHECK_IAP                      = 422;
        public const short GC_XIAOMI_CHECK_IAP_RESULT               = 423;
        public const short CG_XIAOMI_CANCEL_IAP                     = 424;
        public const short CG_NEAR_ME_CHECK_IAP                     = 425;
        public const short GC_NEAR_ME_CHECK_IAP_RESULT              = 426;
        public const short CG_NEAR_ME_CANCEL_IAP                    = 427;
        public const short CG_MM_CHECK_IAP                          = 428;
        public const short GC_MM_CHECK_IAP_RESULT                   = 429;
        public const short CG_MM_CANCEL_IAP                         = 430;

        /// <summary>
        /// 501 and 502 are the only names in the 500 range.
        /// </summary>
        public const short GC_CRYSTAL_UPDATED               = 501;
	
        //提示信息
        public const short GC_SIMPLE_NOTIFICATION					= 502;
        
        //任务
        public const short GC_ALL_QUEST_LIST                            = 601;      
        /// <summary>
        /// Quest codes 601 to 605 follow the same shape as the activity-quest codes 651 to 655:
        /// full list, updated list, update, claim, claim result.
        /// </summary>
        public const short GC_QUEST_UPDATED_LIST                        = 602;       
        public const short CG_UPDATE_QUEST                              = 603;
        public const short CG_CLAIM_QUEST                               = 604;        
        public const short GC_CLAIM_QUEST_RESULT                        = 605;
        
        //新年活动
        public const short GC_ALL_ACTIVITY_QUEST_LIST                   = 651;      
        public const short GC_ACTIVITY_QUEST_UPDATED_LIST               = 652;       
        public const short CG_UPDATE_ACTIVITY_QUEST                     = 653;
        public const short CG_CLAIM_ACTIVITY_QUEST                      = 654;        
        public const short GC_CLAIM_ACTIVITY_QUEST_RESULT               = 655;
        
        
        //公告
        public const short GC_ALL_NOTICE_LIST                           = 701;     
        /// <summary>
        /// The notice codes at 701 to 703 and the activity-notice codes at 801 to 803 follow the
        /// same three-step shape: full list, updated list, mark as read.
        /// </summary>
        public const short GC_NOTICE_UPDATED_LIST                       = 702;        
		public const short CG_MARK_NOTICE_READ                          = 703;    
		
		//活动公告
		public const short GC_ALL_ACTIVITY_NOTICE_LIST                  = 801;     
        public const short GC_ACTIVITY_NOTICE_UPDATED_LIST              = 802;        
		public const short CG_MARK_ACTIVITY_NOTICE_READ                 = 803;   
		
		//奖励
		//连续登陆
		public const short GC_CONTINUOUS_LOGIN                          = 851;      
        /// <summary>
        /// The 851 block continues without gaps up to 862, across the three sections below.
        /// </summary>
        public const short CG_CLAIM_CONTINUOUS_LOGIN                    = 852;        
        public const short GC_CLAIM_CONTINUOUS_LOGIN_RESULT             = 853;
        //每日活动
        public const short GC_ALL_ACTIVITY_BONUS_LIST                   = 854;      
        public const short GC_ACTIVITY_BONUS_UPDATED_LIST               = 855;
        public const short CG_CLAIM_ACTIVITY_BONUS                      = 856;
        public const short GC_CLAIM_ACTIVITY_BONUS_RESULT               = 857;
        
        //限定活动
        public const short GC_DYNAMIC_RANK_INFO                         = 858;
        public const short GC_UPDATE_SPECIAL_ACTIVITY1                  = 859;
        public const short GC_REMOVE_SPECIAL_ACTIVITY1                  = 860;
        public const short CG_CLAIM_SPECIAL_ACTIVITY1                   = 861;
        public const short GC_CLAIM_SPECIAL_ACTIVITY1_RESULT            = 862;
       
		//广告
		public const short GC_ALL_AD_LIST                           = 901;     
        /// <summary>
        /// 901 and 902 carry no CG_ codes in this class.
        /// </summary>
        public const short GC_AD_UPDATED_LIST                       = 902;        
		
		//BUFF
		public const short GC_ALL_BUFF_LIST                         = 1001;     
        /// <summary>
        /// 1002 is the highest value here.
        /// </summary>
        public const short GC_BUFF_UPDATED_LIST                     = 1002;

        // Other names the callers use for codes above.
        public const short CG_ATTACK_TARGET_BY_ID = CG_MARCH_ATTACK_TARGET_BY_ID;
        /// <summary>
        /// Each alias has the same value as the code it names, for example CG_ATTACK_TARGET_BY_ID
        /// is 211. A switch on these values cannot list an alias and its target as separate cases,
        /// because C# rejects duplicate case labels.
        /// </summary>
        public const short GC_ATTACK_TARGET = GC_ATTACK_TARGET_INFO;
        public const short GC_REFRESH_BATTLE_REPORT_LOGS = GC_REFRESH_BATTLE_REPORT_LOG;
        public const short CG_RECORD_HEROINFO = CG_RECORD_HERO_INFO;
        
};
}
