/*
 * Turns a short message type code into a new, empty instance of the matching message class, whose
 * ReadImpl can then fill it from a buffer. NewMessage is a single switch on the code. Each case
 * constructs a fresh object, with no caching or shared state, and a code without a case throws
 * ArgumentException. For the message classes shown here, the case number equals the class's Type
 * property. Adding a message therefore means adding a case here with the same number that the
 * class reports.
 */
using System;


namespace Message
{
	/// <summary>
	/// Holds only a static member, so no instance is ever needed.
	/// </summary>
	internal sealed class MessageFactory
	{
		/// <summary>
		/// Returns a new object on each call, so two calls with the same code never share state.
		/// The codes are not contiguous: gaps such as 107, 113, 114, 144 and 202 fall through to
		/// the default and throw.
		/// </summary>
		internal static AbstractNetMessage NewMessage(short type)
		{

			switch (type) {
			
		// Codes 101 to 179 cover login, record syncing, buildings, research, training, equipment
		// and titles. The table holds codes named with both CG_ and GC_ prefixes.
		case 101 /*CG_LOGIN_BY_TOKEN*/:
			return new CgLoginByToken();
		case 102 /*GC_LOGIN_RESULT*/:
			return new GcLoginResult();
		case 103 /*CG_REQUEST_ALL_INFO*/:
			return new CgRequestAllInfo();
		case 104 /*GC_ALL_INFO*/:
			return new GcAllInfo();
		case 105 /*CG_ALL_INFO*/:
			return new CgAllInfo();
		case 106 /*CG_RECORD_SUNDRY_INFO*/:
			return new CgRecordSundryInfo();
		case 108 /*CG_RECORD_HERO_INFO*/:
			return new CgRecordHeroInfo();
		case 109 /*CG_RECORD_EQUIPMENT_INFO*/:
			return new CgRecordEquipmentInfo();
		case 110 /*CG_RECORD_STAGE_LEVEL_INFO*/:
			return new CgRecordStageLevelInfo();
		case 111 /*CG_MOVE_BUILDING*/:
			return new CgMoveBuilding();
		case 112 /*CG_RECORD_RESOURCE_PRODUCING*/:
			return new CgRecordResourceProducing();
		case 115 /*CG_CHANGE_ACTIVE_HERO*/:
			return new CgChangeActiveHero();
		case 116 /*CG_ROLE_RECORD_EQUIPMENT_LIST*/:
			return new CgRoleRecordEquipmentList();
		case 117 /*CG_COMMON_FILED_CHANGED_INT*/:
			return new CgCommonFiledChangedInt();
		case 118 /*CG_COMMON_FILED_CHANGED_SHORT*/:
			return new CgCommonFiledChangedShort();
		case 119 /*CG_COMMON_FILED_CHANGED_BYTE*/:
			return new CgCommonFiledChangedByte();
		case 120 /*CG_COMMON_FILED_CHANGED_INT_ARRAY*/:
			return new CgCommonFiledChangedIntArray();
		// Code 121 is GC_SIMPLE_MESSAGE, a different class from GC_SIMPLE_NOTIFICATION at 502.
		case 121 /*GC_SIMPLE_MESSAGE*/:
			return new GcSimpleMessage();
		case 122 /*CG_REMOVE_RECORD_DATA*/:
			return new CgRemoveRecordData();
		case 123 /*CG_PLAYER_QUIT*/:
			return new CgPlayerQuit();
		case 124 /*GC_PLAYER_BE_ATTACKED*/:
			return new GcPlayerBeAttacked();
		case 125 /*CG_RECORD_SUNDRY*/:
			return new CgRecordSundry();
		case 126 /*GC_KICK_OUT*/:
			return new GcKickOut();
		case 127 /*CG_CHANGE_NICK_NAME*/:
			return new CgChangeNickName();
		case 128 /*GC_RECORD_HERO_INFO*/:
			return new GcRecordHeroInfo();
		// Code 129 matches GcTroopInfo.Type; that class reads its records as a count followed by
		// macros.
		case 129 /*GC_TROOP_INFO*/:
			return new GcTroopInfo();
		case 130 /*GC_RESOURCE_INFO*/:
			return new GcResourceInfo();
		case 131 /*CG_ROLEMAX_EQUIPMENT_COUNT*/:
			return new CgRolemaxEquipmentCount();
		case 132 /*CG_HEARTBEAT*/:
			return new CgHeartbeat();
		case 133 /*CG_PLAYER_EVENT_RECORD*/:
			return new CgPlayerEventRecord();
		case 134 /*CG_BIND_USER_PASSWORD*/:
			return new CgBindUserPassword();
		case 135 /*GC_BIND_USER_PASSWORD*/:
			return new GcBindUserPassword();
		case 136 /*CG_BIND_OLD_USER_PASSWORD*/:
			return new CgBindOldUserPassword();
		case 137 /*GC_BIND_OLD_USER_PASSWORD*/:
			return new GcBindOldUserPassword();
		case 138 /*CG_FINISH_RESEACH*/:
			return new CgFinishReseach();
		case 139 /*CG_START_RESEACH*/:
			return new CgStartReseach();
		case 140 /*CG_CANCEL_RESEACH*/:
			return new CgCancelReseach();
		case 141 /*CG_MODIFY_TRAIN*/:
			return new CgModifyTrain();
		case 142 /*CG_FINISH_TRAIN*/:
			return new CgFinishTrain();
		case 143 /*CG_CRYSTAL_COST*/:
			return new CgCrystalCost();
		case 145 /*CG_CREATE_BUILDING*/:
			return new CgCreateBuilding();
		case 146 /*CG_REMOVE_BUILDING*/:
			return new CgRemoveBuilding();
		case 147 /*CG_START_UPGRADE_BUILDING*/:
			return new CgStartUpgradeBuilding();
		case 148 /*CG_CANCEL_UPGRADE_BUILDING*/:
			return new CgCancelUpgradeBuilding();
		case 149 /*CG_BUILD_OR_UPGRADE_FINISH*/:
			return new CgBuildOrUpgradeFinish();
		case 150 /*GC_NOTICE_PLAYER_EXP*/:
			return new GcNoticePlayerExp();
		case 151 /*CG_ACHIEVEMENT_DATA*/:
			return new CgAchievementData();
		case 152 /*CG_ACHIEVEMENT_CHANGE*/:
			return new CgAchievementChange();
		case 153 /*CG_GET_NICK_NAME_NOT_LOGIN*/:
			return new CgGetNickNameNotLogin();
		case 154 /*GC_GET_NICK_NAME_NOT_LOGIN*/:
			return new GcGetNickNameNotLogin();
		case 155 /*CG_GET_PLAYER_RANKINGS*/:
			return new CgGetPlayerRankings();
		case 156 /*GC_PLAYER_RANKINGS*/:
			return new GcPlayerRankings();
		case 157 /*CG_HERO_ADD_EXP_COST*/:
			return new CgHeroAddExpCost();
		case 158 /*CG_BUY_SHIELD*/:
			return new CgBuyShield();
		case 159 /*CG_CANCEL_SHIELD*/:
			return new CgCancelShield();
		// The case comment reads GC_SHIELD_UPDATE while the class is GcShiledUpdate. Only the
		// class name matters to the code.
		case 160 /*GC_SHIELD_UPDATE*/:
			return new GcShiledUpdate();
		case 161 /*GC_BUY_SHIELD_RESULT*/:
			return new GcBuyShieldResult();
		case 162 /*GC_ROLE_INFO_UPDATED*/:
			return new GcRoleInfoUpdated();
		case 163 /*CG_UNTREATED_EQUIPMENT*/:
			return new CgUntreatedEquipment();
		case 164 /*CG_DELETE_UNTREATED_EQUIPMENT*/:
			return new CgDeleteUntreatedEquipment();
		case 165 /*CG_SELL_EQUIPMENT*/:
			return new CgSellEquipment();
		case 166 /*CG_DEAL_WITH_NEW_EQUIPMENT*/:
			return new CgDealWithNewEquipment();
		// Codes 167, 171, 175 and 177 match the Type values of GcUpdateUntreatedEquipmentByType,
		// GcUpdateEquipmentInBag, GcVipInfo and GcTitleInfo. Code 177 also equals
		// GcTitleInfo.MsgType.
		case 167 /*GC_UPDATE_UNTREATED_EQUIPMENT_BY_TYPE*/:
			return new GcUpdateUntreatedEquipmentByType();
		case 168 /*GC_DEAL_WITH_NEW_EQUIPMENT_RESULT*/:
			return new GcDealWithNewEquipmentResult();
		case 169 /*CG_DEAL_WITH_EQUIPMENT_IN_BAG*/:
			return new CgDealWithEquipmentInBag();
		case 170 /*GC_DELETE_EQUIPMENT_IN_BAG*/:
			return new GcDeleteEquipmentInBag();
		case 171 /*GC_UPDATE_EQUIPMENT_IN_BAG*/:
			return new GcUpdateEquipmentInBag();
		case 172 /*CG_CREATE_EQUIP_BY_NAME*/:
			return new CgCreateEquipByName();
		case 173 /*CG_GET_ACTIVITY_PLAYER_RANKINGS*/:
			return new CgGetActivityPlayerRankings();
		case 174 /*GC_ACTIVITY_PLAYER_RANKINGS*/:
			return new GcActivityPlayerRankings();
		case 175 /*GC_VIP_INFO*/:
			return new GcVipInfo();
		case 176 /*CG_SKIP_TUTORIAL*/:
			return new CgSkipTutorial();
		case 177 /*GC_TITLE_INFO*/:
			return new GcTitleInfo();
		case 178 /*CG_SET_CURRENT_TITLE*/:
			return new CgSetCurrentTitle();
		case 179 /*GC_SET_CURRENT_TITLE_RESULT*/:
			return new GcSetCurrentTitleResult();
		// Codes 201 to 225 are battle, replay, attack-target and revenge messages; 202 has no case
		// and throws.
		case 201 /*CG_REPORT_BATTLE*/:
			return new CgReportBattle();
		case 203 /*CG_BATTLE_OP_INFO*/:
			return new CgBattleOpInfo();
		case 204 /*GC_ATTACK_TARGET_INFO*/:
			return new GcAttackTargetInfo();
		case 205 /*CG_GET_EQUIPMENT*/:
			return new CgGetEquipment();
		case 206 /*GC_GET_EQUIPMENT*/:
			return new GcGetEquipment();
		case 207 /*GC_REFRESH_BATTLE_REPORT_LOG*/:
			return new GcRefreshBattleReportLog();
		case 208 /*CG_GET_BATTLE_REPLAY*/:
			return new CgGetBattleReplay();
		case 209 /*GC_BATTLE_REPLAY*/:
			return new GcBattleReplay();
		case 210 /*GC_NEW_EQUIPMENT_LIST*/:
			return new GcNewEquipmentList();
		case 211 /*CG_MARCH_ATTACK_TARGET_BY_ID*/:
			return new CgMarchAttackTargetById();
		case 212 /*CG_MARCH_ATTACK_TARGET_BY_NAME*/:
			return new CgMarchAttackTargetByName();
		case 213 /*GC_FIND_PLAYER_INFOS*/:
			return new GcFindPlayerInfos();
		case 214 /*CG_GET_PLAYER_DETAILS*/:
			return new CgGetPlayerDetails();
		case 215 /*GC_GET_PLAYER_DETAILS*/:
			return new GcGetPlayerDetails();
		case 216 /*CG_REQUEST_BATTLE_LOGS*/:
			return new CgRequestBattleLogs();
		case 217 /*CG_BATTLE_LOG_READ_STATUS*/:
			return new CgBattleLogReadStatus();
		case 218 /*CG_REVENGE*/:
			return new CgRevenge();
		// Code 219 creates GcTargetCanNotAttackNow, which has no payload, so its ReadImpl consumes
		// nothing.
		case 219 /*GC_TARGET_CAN_NOT_ATTACK_NOW*/:
			return new GcTargetCanNotAttackNow();
		case 220 /*GC_REPORT_BATTLE_SUC*/:
			return new GcReportBattleSuc();
		case 221 /*CG_CANCEL_BATTLE*/:
			return new CgCancelBattle();
		case 222 /*CG_CONSOLE_GAME_BATTLE*/:
			return new CgConsoleGameBattle();
		case 223 /*CG_CLEAR_CLAN_TROOP*/:
			return new CgClearClanTroop();
		case 224 /*GC_REVENGE_RESULT*/:
			return new GcRevengeResult();
		case 225 /*CG_ATTACK_APPOINT_TARGET*/:
			return new CgAttackAppointTarget();
		// Codes 301 to 330 are clan, donation, invitation and alliance-ranking messages. Codes
		// 304, 309, 316, 317 and 320 have no case.
		case 301 /*CG_CLAN_OPERATION*/:
			return new CgClanOperation();
		case 302 /*GC_CLAN_OPERATION_RESULT*/:
			return new GcClanOperationResult();
		case 303 /*GC_CLAN_MESSAGE*/:
			return new GcClanMessage();
		case 305 /*GC_DONATE_STATE*/:
			return new GcDonateState();
		case 306 /*CG_DONATE*/:
			return new CgDonate();
		case 307 /*GC_DONATE_RESULT*/:
			return new GcDonateResult();
		case 308 /*CG_INVITE_JOIN_CLAN*/:
			return new CgInviteJoinClan();
		case 310 /*CG_CREATE_CLAN*/:
			return new CgCreateClan();
		case 311 /*CG_GET_CLAN_LIST*/:
			return new CgGetClanList();
		case 312 /*GC_CLAN_LIST*/:
			return new GcClanList();
		case 313 /*CG_GET_CLAN_MEMBER_LIST*/:
			return new CgGetClanMemberList();
		case 314 /*GC_CLAN_MEMEBER_LIST*/:
			return new GcClanMemeberList();
		case 315 /*CG_GET_CLAN_MESSAGE*/:
			return new CgGetClanMessage();
		case 318 /*CG_MODIFY_CLAN*/:
			return new CgModifyClan();
		case 319 /*GC_BE_DONATED*/:
			return new GcBeDonated();
		case 321 /*GC_CLAN_MEMBER_INFO_UPDATED*/:
			return new GcClanMemberInfoUpdated();
		case 322 /*GC_SELF_CLAN_INFO*/:
			return new GcSelfClanInfo();
		case 323 /*GC_INVITED_MESSAGE_LIST*/:
			return new GcInvitedMessageList();
		case 324 /*CG_GET_ALLIANCE_RANKINGS*/:
			return new CgGetAllianceRankings();
		case 325 /*GC_ALLIANCE_RANKINGS*/:
			return new GcAllianceRankings();
		case 326 /*CG_GET_CLAN_DETAIL_INFO_BY_PLAYER_ID*/:
			return new CgGetClanDetailInfoByPlayerId();
		case 327 /*CG_GET_CLAN_DETAIL_INFO_BY_CLAN_ID*/:
			return new CgGetClanDetailInfoByClanId();
		case 328 /*GC_CLAN_DETAIL_INFO*/:
			return new GcClanDetailInfo();
		case 329 /*CG_GET_INVITED_PLAYER_LIST*/:
			return new CgGetInvitedPlayerList();
		case 330 /*GC_INVITED_PLAYER_LIST_RESULT*/:
			return new GcInvitedPlayerListResult();
		// Codes 401 to 430 are purchase-check messages, mostly in check, result and cancel groups.
		// Code 406 has no case.
		case 401 /*CG_CHECK_IAP*/:
			return new CgCheckIap();
		case 402 /*GC_CHECK_IAP_RESULT*/:
			return new GcCheckIapResult();
		case 403 /*CG_FAKE_CHECK_IAP*/:
			return new CgFakeCheckIap();
		case 404 /*CG_PP_CHECK_IAP*/:
			return new CgPPCheckIap();
		case 405 /*GC_PP_CHECK_IAP_RESULT*/:
			return new GcPPCheckIapResult();
		case 407 /*CG_UC_ANDROID_CHECK_IAP*/:
			return new CgUcAndroidCheckIap();
		// Code 408 builds GcUcAndroidCheckIapResult, whose single ErrorCode byte is all its
		// ReadImpl reads.
		case 408 /*GC_UC_ANDROID_CHECK_IAP_RESULT*/:
			return new GcUcAndroidCheckIapResult();
		case 409 /*CG_NINE_ONE_CHECK_IAP*/:
			return new CgNineOneCheckIap();
		case 410 /*GC_NINE_ONE_CHECK_IAP_RESULT*/:
			return new GcNineOneCheckIapResult();
		case 411 /*CG_NINE_ONE_CANCEL_IAP*/:
			return new CgNineOneCancelIap();
		case 412 /*CG_TBT_CHECK_IAP*/:
			return new CgTbtCheckIap();
		// Codes 413 and 423 likewise build single-byte result messages, GcTbtCheckIapResult and
		// GcXiaomiCheckIapResult.
		case 413 /*GC_TBT_CHECK_IAP_RESULT*/:
			return new GcTbtCheckIapResult();
		case 414 /*GC_CHARGE_COUNT*/:
			return new GcChargeCount();
		case 415 /*CG_LAOHU_CHECK_IAP*/:
			return new CgLaohuCheckIap();
		case 416 /*GC_LAOHU_CHECK_IAP_RESULT*/:
			return new GcLaohuCheckIapResult();
		case 417 /*CG_LAOHU_CANCEL_IAP*/:
			return new CgLaohuCancelIap();
		case 418 /*CG_QIHOO_CHECK_IAP*/:
			return new CgQihooCheckIap();
		case 419 /*GC_QIHOO_CHECK_IAP_RESULT*/:
			return new GcQihooCheckIapResult();
		case 420 /*CG_QIHOO_CANCEL_IAP*/:
			return new CgQihooCancelIap();
		case 421 /*GC_QIHOO_REFRESH_ACCESS_TOKEN*/:
			return new GcQihooRefreshAccessToken();
		case 422 /*CG_XIAOMI_CHECK_IAP*/:
			return new CgXiaomiCheckIap();
		case 423 /*GC_XIAOMI_CHECK_IAP_RESULT*/:
			return new GcXiaomiCheckIapResult();
		case 424 /*CG_XIAOMI_CANCEL_IAP*/:
			return new CgXiaomiCancelIap();
		case 425 /*CG_NEAR_ME_CHECK_IAP*/:
			return new CgNearMeCheckIap();
		case 426 /*GC_NEAR_ME_CHECK_IAP_RESULT*/:
			return new GcNearMeCheckIapResult();
		case 427 /*CG_NEAR_ME_CANCEL_IAP*/:
			return new CgNearMeCancelIap();
		case 428 /*CG_MM_CHECK_IAP*/:
			return new CgMmCheckIap();
		case 429 /*GC_MM_CHECK_IAP_RESULT*/:
			return new GcMmCheckIapResult();
		case 430 /*CG_MM_CANCEL_IAP*/:
			return new CgMmCancelIap();
		// Codes 501 and 502 are the only ones in the 5xx range. Code 502 yields
		// GcSimpleNotification, whose payload is one string.
		case 501 /*GC_CRYSTAL_UPDATED*/:
			return new GcCrystalUpdated();
		case 502 /*GC_SIMPLE_NOTIFICATION*/:
			return new GcSimpleNotification();
		// The 6xx to 8xx codes hold quests (601–605), activity quests (651–655), notices
		// (701–703), activity notices (801–803), and continuous login, activity bonus, rank and
		// special-activity messages (851–862).
		case 601 /*GC_ALL_QUEST_LIST*/:
			return new GcAllQuestList();
		case 602 /*GC_QUEST_UPDATED_LIST*/:
			return new GcQuestUpdatedList();
		case 603 /*CG_UPDATE_QUEST*/:
			return new CgUpdateQuest();
		case 604 /*CG_CLAIM_QUEST*/:
			return new CgClaimQuest();
		case 605 /*GC_CLAIM_QUEST_RESULT*/:
			return new GcClaimQuestResult();
		case 651 /*GC_ALL_ACTIVITY_QUEST_LIST*/:
			return new GcAllActivityQuestList();
		case 652 /*GC_ACTIVITY_QUEST_UPDATED_LIST*/:
			return new GcActivityQuestUpdatedList();
		case 653 /*CG_UPDATE_ACTIVITY_QUEST*/:
			return new CgUpdateActivityQuest();
		case 654 /*CG_CLAIM_ACTIVITY_QUEST*/:
			return new CgClaimActivityQuest();
		case 655 /*GC_CLAIM_ACTIVITY_QUEST_RESULT*/:
			return new GcClaimActivityQuestResult();
		case 701 /*GC_ALL_NOTICE_LIST*/:
			return new GcAllNoticeList();
		case 702 /*GC_NOTICE_UPDATED_LIST*/:
			return new GcNoticeUpdatedList();
		case 703 /*CG_MARK_NOTICE_READ*/:
			return new CgMarkNoticeRead();
		case 801 /*GC_ALL_ACTIVITY_NOTICE_LIST*/:
			return new GcAllActivityNoticeList();
		case 802 /*GC_ACTIVITY_NOTICE_UPDATED_LIST*/:
			return new GcActivityNoticeUpdatedList();
		case 803 /*CG_MARK_ACTIVITY_NOTICE_READ*/:
			return new CgMarkActivityNoticeRead();
		case 851 /*GC_CONTINUOUS_LOGIN*/:
			return new GcContinuousLogin();
		case 852 /*CG_CLAIM_CONTINUOUS_LOGIN*/:
			return new CgClaimContinuousLogin();
		case 853 /*GC_CLAIM_CONTINUOUS_LOGIN_RESULT*/:
			return new GcClaimContinuousLoginResult();
		case 854 /*GC_ALL_ACTIVITY_BONUS_LIST*/:
			return new GcAllActivityBonusList();
		case 855 /*GC_ACTIVITY_BONUS_UPDATED_LIST*/:
			return new GcActivityBonusUpdatedList();
		case 856 /*CG_CLAIM_ACTIVITY_BONUS*/:
			return new CgClaimActivityBonus();
		case 857 /*GC_CLAIM_ACTIVITY_BONUS_RESULT*/:
			return new GcClaimActivityBonusResult();
		case 858 /*GC_DYNAMIC_RANK_INFO*/:
			return new GcDynamicRankInfo();
		// Code 859 builds GcUpdateSpecialActivity1, read as one int64 and two booleans. Codes 860
		// to 862 are the remove, claim and claim-result messages with the same SPECIAL_ACTIVITY1
		// name.
		case 859 /*GC_UPDATE_SPECIAL_ACTIVITY1*/:
			return new GcUpdateSpecialActivity1();
		case 860 /*GC_REMOVE_SPECIAL_ACTIVITY1*/:
			return new GcRemoveSpecialActivity1();
		case 861 /*CG_CLAIM_SPECIAL_ACTIVITY1*/:
			return new CgClaimSpecialActivity1();
		case 862 /*GC_CLAIM_SPECIAL_ACTIVITY1_RESULT*/:
			return new GcClaimSpecialActivity1Result();
		// Codes 901–902 and 1001–1002 are the highest. Any code above 1002, and any negative code,
		// reaches the default.
		case 901 /*GC_ALL_AD_LIST*/:
			return new GcAllAdList();
		case 902 /*GC_AD_UPDATED_LIST*/:
			return new GcAdUpdatedList();
		case 1001 /*GC_ALL_BUFF_LIST*/:
			return new GcAllBuffList();
		case 1002 /*GC_BUFF_UPDATED_LIST*/:
			return new GcBuffUpdatedList();
			// Unknown codes throw rather than return null, so a caller never receives a null
			// message. For example, 107 gives "message[107] does not exist".
			default:
				throw new ArgumentException("message["+type+"] does not exist");
			}

		}
	}
}
