/*
 * Turns changed client records into outgoing client-to-server messages, and builds action messages
 * for troop training, research, crystal spending and building work. Each OnSendChangedMessage_
 * handler casts the RecordBase to its concrete record type and stamps the player id, change type
 * and a macro snapshot onto a message from MessageFactory. Some handlers return null because that
 * record kind is not sent on its own. The role handler queues its messages on NetMessageCenter
 * itself and returns null. The CreateAndFill methods either read the player's live building list
 * or copy their arguments straight into a new message, and the enums supply the byte and int codes
 * those messages carry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Message
{
	public class RecordMessageEncoder
	{
		/// <summary>
		/// Cast to a byte into CgFinishTrain.FinishType, so byTime is sent as 1 and costCrystals as
		/// 2.
		/// </summary>
		public enum FinishTrainType
		{
			byTime = 1,
			costCrystals
		}

		public enum FinishResearchType
		{
			byTime = 1,
			costCrystals
		}

		public enum FinishBuildType
		{
			byTime = 1,
			costCrystals
		}

		public enum CostCrystalsEventType
		{
			normal,
			speedupBuilding,
			speedupTrain,
			speedupTech,
			startupTech,
			AddHeroExp,
			BuyCrystalsCostBuilding
		}

		/// <summary>
		/// Sent as an int in CgCrystalCost.Reasion by CreateAndFillCostCrystals. Numbering skips 5
		/// and jumps to 100 for hero purchases, so BuyHeroHp is 7, BuyEquipmentStorageCount 8,
		/// BuyHeroSwordman 100 and BuyHeroNinja 103.
		/// </summary>
		public enum CostCrystalsType
		{
			none,
			removeSundry,
			buyCold,
			buyMana,
			skillColldown,
			BuyCrystalsCostBuilding = 6,
			BuyHeroHp,
			BuyEquipmentStorageCount,
			BuyHeroSwordman = 100,
			BuyHeroPriest,
			BuyHeroMage,
			BuyHeroNinja
		}

		/// <summary>
		/// Returns null, so a changed building-info record produces no message through this
		/// handler; building data goes out through CreateAndFillCreateBuildingMessage and the
		/// upgrade methods below.
		/// </summary>
		public AbstractNetMessage OnSendChangedMessage_RecordBuildingInfo(RecordBase record)
		{
			return null;
		}

		/// <summary>
		/// record must be a Record.RecordHeroInfo, otherwise the as cast gives null and reading
		/// changedType throws. A hero is keyed by HeroName rather than by record.uid as in the
		/// other handlers.
		/// </summary>
		public AbstractNetMessage OnSendChangedMessage_RecordHeroInfo(RecordBase record)
		{
			CgRecordHeroInfo cg_record = (CgRecordHeroInfo)MessageFactory.NewMessage(MessageType.CG_RECORD_HERO_INFO);
			Record.RecordHeroInfo record2 = record as Record.RecordHeroInfo;
			cg_record.PlayerId = MapDataCollection.PlayerId;
			cg_record.ChangeType = (byte)record2.changedType;
			cg_record.RecordHeroInfo = (RecordHeroInfoMacro)record2.GetMacro();
			// The macro's Uid is overwritten with HeroName before the message Uid copies it, so
			// both carry the name.
			cg_record.RecordHeroInfo.Uid = cg_record.RecordHeroInfo.HeroName;
			cg_record.Uid = cg_record.RecordHeroInfo.HeroName;
			return cg_record;
		}

		/// <summary>
		/// Same shape as the hero handler, but the message Uid comes from record.uid and the macro
		/// keeps its own values.
		/// </summary>
		public AbstractNetMessage OnSendChangedMessage_RecordResourceProducing(RecordBase record)
		{
			CgRecordResourceProducing cg_record = (CgRecordResourceProducing)MessageFactory.NewMessage(MessageType.CG_RECORD_RESOURCE_PRODUCING);
			Record.RecordResourceProducing record2 = record as Record.RecordResourceProducing;
			cg_record.PlayerId = MapDataCollection.PlayerId;
			cg_record.ChangeType = (byte)record2.changedType;
			cg_record.Uid = record.uid;
			cg_record.RecordResourceProducing = (RecordResourceProducingMacro)record2.GetMacro();
			return cg_record;
		}

		public AbstractNetMessage OnSendChangedMessage_RecordStageLevelInfo(RecordBase record)
		{
			CgRecordStageLevelInfo cg_record = (CgRecordStageLevelInfo)MessageFactory.NewMessage(MessageType.CG_RECORD_STAGE_LEVEL_INFO);
			Record.RecordStageLevelInfo record2 = record as Record.RecordStageLevelInfo;
			cg_record.PlayerId = MapDataCollection.PlayerId;
			cg_record.ChangeType = (byte)record2.changedType;
			cg_record.Uid = record.uid;
			cg_record.RecordStageLevelInfo = (RecordStageLevelInfoMacro)record2.GetMacro();
			return cg_record;
		}

		/// <summary>
		/// Int and string values travel inside other records and troop info inside the troop
		/// records, so none of them sends a message of its own.
		/// </summary>
		public AbstractNetMessage OnSendChangedMessage_RecordIntValue(RecordBase record)
		{
			return null;
		}

		public AbstractNetMessage OnSendChangedMessage_RecordStringValue(RecordBase record)
		{
			return null;
		}

		public AbstractNetMessage OnSendChangedMessage_RecordTroopInfo(RecordBase record)
		{
			return null;
		}

		/// <summary>
		/// Troops in production and trained troops go to the server as one snapshot of all
		/// barracks and camps (CreateAndFillFinishTrainMessage), not record by record.
		/// </summary>
		public AbstractNetMessage OnSendChangedMessage_RecordTroopProducing(RecordBase record)
		{
			return null;
		}

		public AbstractNetMessage OnSendChangedMessage_RecordTroopProduced(RecordBase record)
		{
			return null;
		}

		/// <summary>
		/// Reaching this path logs an error and sends nothing.
		/// </summary>
		public AbstractNetMessage OnSendChangedMessage_RecordTroopTechnology(RecordBase record)
		{
			Debug.LogError("should never goes here");
			return null;
		}

		/// <summary>
		/// Sends through side effects rather than its return value. When field 9 is flagged, each
		/// hero with isChanged set is encoded by OnSendChangedMessage_RecordHeroInfo and queued.
		/// When field 7 is flagged, one CgChangeActiveHero is queued. The null return leaves the
		/// caller nothing more to send for the role record.
		/// </summary>
		public AbstractNetMessage OnSendChangedMessage_RoleRecord(RecordBase record)
		{
			Record.RoleRecord roleRecord = record as Record.RoleRecord;
			if (roleRecord.IsFieldChanged[9])
			{
				foreach (Record.RecordHeroInfo item in roleRecord.HeroInfoList)
				{
					if (!item.isChanged)
					{
						continue;
					}
					AbstractNetMessage sendmsg = OnSendChangedMessage_RecordHeroInfo(item);
					NetMessageCenter.Instance.AddMessage(sendmsg);
				}
			}
			// Only index 7 acts, and the break stops after queuing a single active-hero message.
			for (int i = 0; i < 12; i++)
			{
				if (i == 7 && roleRecord.IsFieldChanged[i])
				{
					NetMessageCenter.Instance.AddMessage(CreateChangeActiveHeroMsg());
					break;
				}
			}
			return null;
		}

		/// <summary>
		/// Falls back to the current map's roleRecord when no record is passed, as
		/// OnSendChangedMessage_RoleRecord does. The message carries only the player id and
		/// CurrentActiveHeroName.
		/// </summary>
		private static CgChangeActiveHero CreateChangeActiveHeroMsg(Record.RoleRecord rcd = null)
		{
			if (rcd == null)
			{
				rcd = RecordManager.Instance().CurrentMapData.roleRecord;
			}
			CgChangeActiveHero cg_LvChg = (CgChangeActiveHero)MessageFactory.NewMessage(MessageType.CG_CHANGE_ACTIVE_HERO);
			cg_LvChg.PlayerId = MapDataCollection.PlayerId;
			cg_LvChg.CurrentActiveHeroName = rcd.CurrentActiveHeroName;
			return cg_LvChg;
		}

		/// <summary>
		/// Unlike the hero, resource and stage handlers, sets no message Uid, only the player id,
		/// change type and macro snapshot.
		/// </summary>
		public AbstractNetMessage OnSendChangedMessage_RecordSundry(RecordBase record)
		{
			CgRecordSundry cg_record = (CgRecordSundry)MessageFactory.NewMessage(MessageType.CG_RECORD_SUNDRY);
			Record.RecordSundry record_sundry = record as Record.RecordSundry;
			// The record's own change type decides this return; a change type of 2 is not sent.
			if ((byte)record_sundry.changedType == 2)
			{
				return null;
			}
			cg_record.PlayerId = MapDataCollection.PlayerId;
			cg_record.ChangeType = (byte)record_sundry.changedType;
			cg_record.RecordSundry = (RecordSundryMacro)record_sundry.GetMacro();
			return cg_record;
		}

		/// <summary>
		/// Snapshots every created barracks (troops in production) and every created camp (trained
		/// troops) from the player's building list. Each one goes into a fresh record via
		/// WriteFuncRecord, and its macro is tagged with the building id. Returns null before a
		/// player role exists. Example: two built barracks and one camp give two producing records
		/// and one produced record, sent with the crystal cost and FinishType 2 for costCrystals.
		/// </summary>
		public AbstractNetMessage CreateAndFillFinishTrainMessage(int costCrystals, FinishTrainType finsighType)
		{
			if (Level.Instance.PlayerRole == null)
			{
				return null;
			}
			CgFinishTrain cg_finshTrain = new CgFinishTrain();
			cg_finshTrain.PlayerId = MapDataCollection.PlayerId;
			List<BuildingBase> allBuilds = Level.Instance.PlayerRole.BuildingList;
			List<RecordTroopProducingMacro> rcds_producing = new List<RecordTroopProducingMacro>();
			List<RecordTroopProducedMacro> rcds_produced = new List<RecordTroopProducedMacro>();
			foreach (BuildingBase build in allBuilds)
			{
				// Buildings not yet created are left out of both arrays.
				if (!build.IsCreated())
				{
					continue;
				}
				if (build is BuildingBarracks)
				{
					Record.RecordTroopProducing rcd_troop_producing = new Record.RecordTroopProducing();
					build.WriteFuncRecord(rcd_troop_producing);
					RecordTroopProducingMacro macro = rcd_troop_producing.GetMacro() as RecordTroopProducingMacro;
					// Tags the snapshot with build.id so the server can match it to its building.
					macro.Uid = build.id;
					rcds_producing.Add(macro);
				}
				if (build is BuildingCamp)
				{
					Record.RecordTroopProduced rcd_troop_produced = new Record.RecordTroopProduced();
					build.WriteFuncRecord(rcd_troop_produced);
					RecordTroopProducedMacro macro2 = rcd_troop_produced.GetMacro() as RecordTroopProducedMacro;
					macro2.Uid = build.id;
					rcds_produced.Add(macro2);
				}
			}
			cg_finshTrain.CrystalCosted = costCrystals;
			cg_finshTrain.FinishType = (byte)finsighType;
			cg_finshTrain.TroopProducedRecords = rcds_produced.ToArray();
			cg_finshTrain.TroopProducingRecords = rcds_producing.ToArray();
			return cg_finshTrain;
		}

		/// <summary>
		/// Works like CreateAndFillFinishTrainMessage but collects only barracks production
		/// records, with no crystal cost, finish type or camp data.
		/// </summary>
		public AbstractNetMessage CreateAndFillModifyTrainMessage()
		{
			if (Level.Instance.PlayerRole == null)
			{
				return null;
			}
			CgModifyTrain cg_finshTrain = new CgModifyTrain();
			cg_finshTrain.PlayerId = MapDataCollection.PlayerId;
			List<BuildingBase> allBuilds = Level.Instance.PlayerRole.BuildingList;
			List<RecordTroopProducingMacro> rcds_producing = new List<RecordTroopProducingMacro>();
			foreach (BuildingBase build in allBuilds)
			{
				if (!build.IsCreated())
				{
					continue;
				}
				if (build is BuildingBarracks)
				{
					Record.RecordTroopProducing rcd_troop_producing = new Record.RecordTroopProducing();
					build.WriteFuncRecord(rcd_troop_producing);
					RecordTroopProducingMacro macro = rcd_troop_producing.GetMacro() as RecordTroopProducingMacro;
					macro.Uid = build.id;
					rcds_producing.Add(macro);
				}
			}
			cg_finshTrain.TroopProducingRecords = rcds_producing.ToArray();
			return cg_finshTrain;
		}

		/// <summary>
		/// Fills a research start message straight from its arguments; no record or building state
		/// is read.
		/// </summary>
		public AbstractNetMessage CreateAndFillStartResearchMessage(int leftTime, long lastCheckedTime, int upgradingTroopType)
		{
			return new CgStartReseach
			{
				PlayerId = MapDataCollection.PlayerId,
				LeftTime = leftTime,
				LastCheckedTime = lastCheckedTime,
				UpgradingTroopType = upgradingTroopType
			};
		}

		public AbstractNetMessage CreateAndFillCancelResearchMessage()
		{
			return new CgCancelReseach
			{
				PlayerId = MapDataCollection.PlayerId
			};
		}

		/// <summary>
		/// finishType goes out as a byte, so byTime is sent as 1 and costCrystals as 2.
		/// </summary>
		public AbstractNetMessage CreateAndFillFinishResearchMessage(int crystalCosted, FinishResearchType finishType, int upgradingTroopType)
		{
			return new CgFinishReseach
			{
				PlayerId = MapDataCollection.PlayerId,
				CrystalCosted = crystalCosted,
				FinishType = (byte)finishType,
				UpgradingTroopType = upgradingTroopType
			};
		}

		/// <summary>
		/// costType goes out as its int value in the Reasion field; for example, BuyHeroMage is
		/// sent as 102.
		/// </summary>
		public AbstractNetMessage CreateAndFillCostCrystals(int costCrystals, CostCrystalsType costType)
		{
			return new CgCrystalCost
			{
				PlayerId = MapDataCollection.PlayerId,
				CostCount = costCrystals,
				Reasion = (int)costType
			};
		}

		/// <summary>
		/// The building is sent as the macro snapshot GetMacro returns at call time.
		/// </summary>
		public AbstractNetMessage CreateAndFillCreateBuildingMessage(Record.RecordBuildingInfo build)
		{
			return new CgCreateBuilding
			{
				PlayerId = MapDataCollection.PlayerId,
				BuildingRecord = (RecordBuildingInfoMacro)build.GetMacro()
			};
		}

		public AbstractNetMessage CreateAndFillRemoveBuildingMessage(int uid)
		{
			return new CgRemoveBuilding
			{
				PlayerId = MapDataCollection.PlayerId,
				Uid = uid
			};
		}

		/// <summary>
		/// st, cur and ed fill the upgrade start, current and end times, in that order.
		/// </summary>
		public AbstractNetMessage CreateAndFillStartUpgradeBuildingMessage(int uid, long st, long cur, long ed)
		{
			return new CgStartUpgradeBuilding
			{
				PlayerId = MapDataCollection.PlayerId,
				Uid = uid,
				UpgradeStartTime = st,
				UpgradeNowTime = cur,
				UpgradeEndTime = ed
			};
		}

		public AbstractNetMessage CreateAndFillCancleUpgradeBuildingMessage(int uid)
		{
			return new CgCancelUpgradeBuilding
			{
				PlayerId = MapDataCollection.PlayerId,
				Uid = uid
			};
		}

		/// <summary>
		/// The message carries only the uid, the crystal cost and the finish type as a byte.
		/// </summary>
		public AbstractNetMessage CreateAndFillFinishBuildOrUpgradeBuildingMessage(int uid, int costCrystals, FinishBuildType costType, Record.RecordBuildingInfo rcd)
		{
			return new CgBuildOrUpgradeFinish
			{
				PlayerId = MapDataCollection.PlayerId,
				Uid = uid,
				CrystalCosted = costCrystals,
				FinishType = (byte)costType
			};
		}
	}
}
