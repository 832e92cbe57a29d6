/*
 * Keeps one parser object per data table and moves the table file in and out of them. The
 * constructor creates every table, handing each a reference to this manager, then puts all but the
 * two activity-quest tables into a fixed list. LoadFromStream and SaveToStream walk that list
 * front to back, so each table reads or writes the part of the stream that follows the previous
 * table's part. The activity-quest tables sit outside the list, and neither stream method touches
 * them, so they must be filled some other way. The layout of the file is set by the order of the
 * list, not by the order of the fields or of the constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace AutoGenerate.DataParserHelper
{
	/// <summary>
	/// Holds every data table, one member per parser. The table file (tableDataBytes) is the tables
	/// of Tables one after another, each a short count and its records; the two activity-quest
	/// tables are not in it, they come in a file of their own (activityQuestDataBytes).
	/// </summary>
	[Serializable]
	public class DataManager
	{
		/// <summary>
		/// Each field is public and is assigned once, in the constructor. The stream methods never
		/// read these fields; they go through the list built from them. If a field is given a new
		/// object after construction, the list still holds the old object, and loading and saving
		/// keep working on that old object.
		/// </summary>
		public AchievementDefineData AchievementDefineData;
		/// <summary>
		/// This field and the next one are built like every other table but are left out of the
		/// list. Neither LoadFromStream nor SaveToStream fills or writes them.
		/// </summary>
		public ActivityQuestDefineData ActivityQuestDefineData;
		/// <summary>
		/// Because this table is not in the list, adding or removing it changes nothing in the
		/// table file's layout.
		/// </summary>
		public ActivityQuestTargetDefineData ActivityQuestTargetDefineData;
		public AllHeroSettingsPropertyData AllHeroSettingsPropertyData;
		public AllTroopSettingsPropertyData AllTroopSettingsPropertyData;
		public AllianceCenterPropertyData AllianceCenterPropertyData;
		public AllianceCenterSizePropertyData AllianceCenterSizePropertyData;
		public BarracksPropertyData BarracksPropertyData;
		public BarracksSizePropertyData BarracksSizePropertyData;
		public BuildingDefinesData BuildingDefinesData;
		public BulletPropertyData BulletPropertyData;
		public CampPropertyData CampPropertyData;
		public CampSizePropertyData CampSizePropertyData;
		public CoefSettingsData CoefSettingsData;
		public CommonQuestDefineData CommonQuestDefineData;
		public CommonQuestTargetDefineData CommonQuestTargetDefineData;
		public EquipDropRuleData EquipDropRuleData;
		public EquipDropSettingData EquipDropSettingData;
		public EquipPropertyData EquipPropertyData;
		public EquipQualitySettingData EquipQualitySettingData;
		public EquipSkillPlusData EquipSkillPlusData;
		public GameEventEditorActionData GameEventEditorActionData;
		public GameEventEditorDialogActionData GameEventEditorDialogActionData;
		public GameEventEditorEventData GameEventEditorEventData;
		public GameEventEditorInitTroopsData GameEventEditorInitTroopsData;
		public GameEventEditorLoosenActionData GameEventEditorLoosenActionData;
		public GameEventEditorNPCActionData GameEventEditorNPCActionData;
		public GameEventEditorOperationActionData GameEventEditorOperationActionData;
		public GameEventEditorRewardsActionData GameEventEditorRewardsActionData;
		public GoldMinePropertyData GoldMinePropertyData;
		public GoldMineSizePropertyData GoldMineSizePropertyData;
		public GoldStoragePropertyData GoldStoragePropertyData;
		public GoldStorageSizePropertyData GoldStorageSizePropertyData;
		public HeavyTrapPropertyData HeavyTrapPropertyData;
		public HeroMagePropertyData HeroMagePropertyData;
		public HeroNinjaPropertyData HeroNinjaPropertyData;
		public HeroPriestPropertyData HeroPriestPropertyData;
		public HeroSwordmanPropertyData HeroSwordmanPropertyData;
		public IAPConfigData IAPConfigData;
		public KFameSettingsData KFameSettingsData;
		public LootCoefPropertyData LootCoefPropertyData;
		public LootMapMultiplierPropertyData LootMapMultiplierPropertyData;
		public LuckyHousePropertyData LuckyHousePropertyData;
		public LuckyHouseSizePropertyData LuckyHouseSizePropertyData;
		public MBaseHeroSettingsData MBaseHeroSettingsData;
		public MFameSettingsData MFameSettingsData;
		public MageSkillBlizzardPropertyData MageSkillBlizzardPropertyData;
		public MageSkillFrostPropertyData MageSkillFrostPropertyData;
		public MainBuildingPropertyData MainBuildingPropertyData;
		public MainBuildingSizePropertyData MainBuildingSizePropertyData;
		public ManaSourcePropertyData ManaSourcePropertyData;
		public ManaSourceSizePropertyData ManaSourceSizePropertyData;
		public ManaStoragePropertyData ManaStoragePropertyData;
		public ManaStorageSizePropertyData ManaStorageSizePropertyData;
		public MapCenterPropertyData MapCenterPropertyData;
		public MapCenterSizePropertyData MapCenterSizePropertyData;
		public MatchPlayersSettingsData MatchPlayersSettingsData;
		public MatchRulesPropertyData MatchRulesPropertyData;
		public NinjaSkillRefractionPropertyData NinjaSkillRefractionPropertyData;
		public NinjaSkillWarpPropertyData NinjaSkillWarpPropertyData;
		public ObstacleDefinesData ObstacleDefinesData;
		public OptionHelpData OptionHelpData;
		public PVEConfigsData PVEConfigsData;
		public PlayerLevelInfoData PlayerLevelInfoData;
		public PlayerTitleBaseData PlayerTitleBaseData;
		public PriestSkillGuardianPropertyData PriestSkillGuardianPropertyData;
		public PriestSkillTeleportPropertyData PriestSkillTeleportPropertyData;
		public ResearchCenterPropertyData ResearchCenterPropertyData;
		public ResearchCenterSizePropertyData ResearchCenterSizePropertyData;
		public RolePropertyData RolePropertyData;
		public ShieldAutoConfigData ShieldAutoConfigData;
		public ShieldShopConfigData ShieldShopConfigData;
		public ShrinePropertyData ShrinePropertyData;
		public ShrineSizePropertyData ShrineSizePropertyData;
		public SpellCastPropertyData SpellCastPropertyData;
		public SpellCastSizePropertyData SpellCastSizePropertyData;
		public SwordmanSkillCommandPropertyData SwordmanSkillCommandPropertyData;
		public SwordmanSkillEnergyWavePropertyData SwordmanSkillEnergyWavePropertyData;
		public TokenExchangeRMBSettingsData TokenExchangeRMBSettingsData;
		public TokenExchangeRulesPropertyData TokenExchangeRulesPropertyData;
		public TokenExpandInventoryCapacityData TokenExpandInventoryCapacityData;
		public Tower1PropertyData Tower1PropertyData;
		public Tower1SizePropertyData Tower1SizePropertyData;
		public Tower2PropertyData Tower2PropertyData;
		public Tower2SizePropertyData Tower2SizePropertyData;
		public Tower3PropertyData Tower3PropertyData;
		public Tower3SizePropertyData Tower3SizePropertyData;
		public Tower4PropertyData Tower4PropertyData;
		public Tower4SizePropertyData Tower4SizePropertyData;
		public Tower5PropertyData Tower5PropertyData;
		public Tower5SizePropertyData Tower5SizePropertyData;
		public Tower6PropertyData Tower6PropertyData;
		public Tower6SizePropertyData Tower6SizePropertyData;
		public Tower7PropertyData Tower7PropertyData;
		public Tower7SizePropertyData Tower7SizePropertyData;
		public TrapPropertyData TrapPropertyData;
		public TroopAircraftPropertyData TroopAircraftPropertyData;
		public TroopBombPropertyData TroopBombPropertyData;
		public TroopDragonPropertyData TroopDragonPropertyData;
		public TroopFootmanPropertyData TroopFootmanPropertyData;
		public TroopGolemPropertyData TroopGolemPropertyData;
		public TroopGreedPropertyData TroopGreedPropertyData;
		public TroopSniperPropertyData TroopSniperPropertyData;
		public TroopTankPropertyData TroopTankPropertyData;
		public TroopWorkerPropertyData TroopWorkerPropertyData;
		public VipAffectContentData VipAffectContentData;
		public VipItemData VipItemData;
		public WallPropertyData WallPropertyData;
		public WorkerShackPropertyData WorkerShackPropertyData;
		public WorkerShackSizePropertyData WorkerShackSizePropertyData;

		/// <summary>
		/// Readonly only fixes which list object is held. Tables hands out this same instance, so a
		/// caller that adds, removes or reorders entries changes what the next load or save walks
		/// over, and so changes the layout that load expects or that save produces.
		/// </summary>
		private readonly List<DataBase> _tables;

		/// <summary>
		/// Reads nothing. Until LoadFromStream runs, each table of a new manager holds only what
		/// its own constructor set up.
		/// </summary>
		public DataManager()
		{
			// Each table is given this manager while the manager is still being built. When an
			// earlier table's constructor runs, the fields assigned later in this block are still
			// null. Every field must be assigned before the list below is created, because the
			// list copies the references the fields hold at that moment.
			AchievementDefineData = new AchievementDefineData(this);
			// Built here like the rest, but absent from the list that follows, so it is never tied
			// to the table file.
			ActivityQuestDefineData = new ActivityQuestDefineData(this);
			ActivityQuestTargetDefineData = new ActivityQuestTargetDefineData(this);
			AllHeroSettingsPropertyData = new AllHeroSettingsPropertyData(this);
			AllTroopSettingsPropertyData = new AllTroopSettingsPropertyData(this);
			AllianceCenterPropertyData = new AllianceCenterPropertyData(this);
			AllianceCenterSizePropertyData = new AllianceCenterSizePropertyData(this);
			BarracksPropertyData = new BarracksPropertyData(this);
			BarracksSizePropertyData = new BarracksSizePropertyData(this);
			BuildingDefinesData = new BuildingDefinesData(this);
			BulletPropertyData = new BulletPropertyData(this);
			CampPropertyData = new CampPropertyData(this);
			CampSizePropertyData = new CampSizePropertyData(this);
			CoefSettingsData = new CoefSettingsData(this);
			CommonQuestDefineData = new CommonQuestDefineData(this);
			CommonQuestTargetDefineData = new CommonQuestTargetDefineData(this);
			EquipDropRuleData = new EquipDropRuleData(this);
			EquipDropSettingData = new EquipDropSettingData(this);
			EquipPropertyData = new EquipPropertyData(this);
			EquipQualitySettingData = new EquipQualitySettingData(this);
			EquipSkillPlusData = new EquipSkillPlusData(this);
			GameEventEditorActionData = new GameEventEditorActionData(this);
			GameEventEditorDialogActionData = new GameEventEditorDialogActionData(this);
			GameEventEditorEventData = new GameEventEditorEventData(this);
			GameEventEditorInitTroopsData = new GameEventEditorInitTroopsData(this);
			GameEventEditorLoosenActionData = new GameEventEditorLoosenActionData(this);
			GameEventEditorNPCActionData = new GameEventEditorNPCActionData(this);
			GameEventEditorOperationActionData = new GameEventEditorOperationActionData(this);
			GameEventEditorRewardsActionData = new GameEventEditorRewardsActionData(this);
			GoldMinePropertyData = new GoldMinePropertyData(this);
			GoldMineSizePropertyData = new GoldMineSizePropertyData(this);
			GoldStoragePropertyData = new GoldStoragePropertyData(this);
			GoldStorageSizePropertyData = new GoldStorageSizePropertyData(this);
			HeavyTrapPropertyData = new HeavyTrapPropertyData(this);
			HeroMagePropertyData = new HeroMagePropertyData(this);
			HeroNinjaPropertyData = new HeroNinjaPropertyData(this);
			HeroPriestPropertyData = new HeroPriestPropertyData(this);
			HeroSwordmanPropertyData = new HeroSwordmanPropertyData(this);
			IAPConfigData = new IAPConfigData(this);
			KFameSettingsData = new KFameSettingsData(this);
			LootCoefPropertyData = new LootCoefPropertyData(this);
			LootMapMultiplierPropertyData = new LootMapMultiplierPropertyData(this);
			LuckyHousePropertyData = new LuckyHousePropertyData(this);
			LuckyHouseSizePropertyData = new LuckyHouseSizePropertyData(this);
			MBaseHeroSettingsData = new MBaseHeroSettingsData(this);
			MFameSettingsData = new MFameSettingsData(this);
			MageSkillBlizzardPropertyData = new MageSkillBlizzardPropertyData(this);
			MageSkillFrostPropertyData = new MageSkillFrostPropertyData(this);
			MainBuildingPropertyData = new MainBuildingPropertyData(this);
			MainBuildingSizePropertyData = new MainBuildingSizePropertyData(this);
			ManaSourcePropertyData = new ManaSourcePropertyData(this);
			ManaSourceSizePropertyData = new ManaSourceSizePropertyData(this);
			ManaStoragePropertyData = new ManaStoragePropertyData(this);
			ManaStorageSizePropertyData = new ManaStorageSizePropertyData(this);
			MapCenterPropertyData = new MapCenterPropertyData(this);
			MapCenterSizePropertyData = new MapCenterSizePropertyData(this);
			MatchPlayersSettingsData = new MatchPlayersSettingsData(this);
			MatchRulesPropertyData = new MatchRulesPropertyData(this);
			NinjaSkillRefractionPropertyData = new NinjaSkillRefractionPropertyData(this);
			NinjaSkillWarpPropertyData = new NinjaSkillWarpPropertyData(this);
			ObstacleDefinesData = new ObstacleDefinesData(this);
			OptionHelpData = new OptionHelpData(this);
			PVEConfigsData = new PVEConfigsData(this);
			PlayerLevelInfoData = new PlayerLevelInfoData(this);
			PlayerTitleBaseData = new PlayerTitleBaseData(this);
			PriestSkillGuardianPropertyData = new PriestSkillGuardianPropertyData(this);
			PriestSkillTeleportPropertyData = new PriestSkillTeleportPropertyData(this);
			ResearchCenterPropertyData = new ResearchCenterPropertyData(this);
			ResearchCenterSizePropertyData = new ResearchCenterSizePropertyData(this);
			RolePropertyData = new RolePropertyData(this);
			ShieldAutoConfigData = new ShieldAutoConfigData(this);
			ShieldShopConfigData = new ShieldShopConfigData(this);
			ShrinePropertyData = new ShrinePropertyData(this);
			ShrineSizePropertyData = new ShrineSizePropertyData(this);
			SpellCastPropertyData = new SpellCastPropertyData(this);
			SpellCastSizePropertyData = new SpellCastSizePropertyData(this);
			SwordmanSkillCommandPropertyData = new SwordmanSkillCommandPropertyData(this);
			SwordmanSkillEnergyWavePropertyData = new SwordmanSkillEnergyWavePropertyData(this);
			TokenExchangeRMBSettingsData = new TokenExchangeRMBSettingsData(this);
			TokenExchangeRulesPropertyData = new TokenExchangeRulesPropertyData(this);
			TokenExpandInventoryCapacityData = new TokenExpandInventoryCapacityData(this);
			Tower1PropertyData = new Tower1PropertyData(this);
			Tower1SizePropertyData = new Tower1SizePropertyData(this);
			Tower2PropertyData = new Tower2PropertyData(this);
			Tower2SizePropertyData = new Tower2SizePropertyData(this);
			Tower3PropertyData = new Tower3PropertyData(this);
			Tower3SizePropertyData = new Tower3SizePropertyData(this);
			Tower4PropertyData = new Tower4PropertyData(this);
			Tower4SizePropertyData = new Tower4SizePropertyData(this);
			Tower5PropertyData = new Tower5PropertyData(this);
			Tower5SizePropertyData = new Tower5SizePropertyData(this);
			Tower6PropertyData = new Tower6PropertyData(this);
			Tower6SizePropertyData = new Tower6SizePropertyData(this);
			Tower7PropertyData = new Tower7PropertyData(this);
			Tower7SizePropertyData = new Tower7SizePropertyData(this);
			TrapPropertyData = new TrapPropertyData(this);
			TroopAircraftPropertyData = new TroopAircraftPropertyData(this);
			TroopBombPropertyData = new TroopBombPropertyData(this);
			TroopDragonPropertyData = new TroopDragonPropertyData(this);
			TroopFootmanPropertyData = new TroopFootmanPropertyData(this);
			TroopGolemPropertyData = new TroopGolemPropertyData(this);
			TroopGreedPropertyData = new TroopGreedPropertyData(this);
			TroopSniperPropertyData = new TroopSniperPropertyData(this);
			TroopTankPropertyData = new TroopTankPropertyData(this);
			TroopWorkerPropertyData = new TroopWorkerPropertyData(this);
			VipAffectContentData = new VipAffectContentData(this);
			VipItemData = new VipItemData(this);
			WallPropertyData = new WallPropertyData(this);
			WorkerShackPropertyData = new WorkerShackPropertyData(this);
			// The last table built is also the last entry of the list. Appending a new table to
			// the end of the list makes it the last section of the file. A file written before
			// that table was added has no section for it.
			WorkerShackSizePropertyData = new WorkerShackSizePropertyData(this);
			// The order of the table file; writing and reading both go through this list.
			_tables = new List<DataBase>
			{
				AchievementDefineData,
				AllHeroSettingsPropertyData,
				AllTroopSettingsPropertyData,
				AllianceCenterPropertyData,
				AllianceCenterSizePropertyData,
				BarracksPropertyData,
				BarracksSizePropertyData,
				BuildingDefinesData,
				BulletPropertyData,
				CampPropertyData,
				CampSizePropertyData,
				CoefSettingsData,
				CommonQuestDefineData,
				CommonQuestTargetDefineData,
				EquipDropRuleData,
				EquipDropSettingData,
				EquipPropertyData,
				EquipQualitySettingData,
				EquipSkillPlusData,
				GameEventEditorActionData,
				GameEventEditorDialogActionData,
				GameEventEditorEventData,
				GameEventEditorInitTroopsData,
				GameEventEditorLoosenActionData,
				GameEventEditorNPCActionData,
				GameEventEditorOperationActionData,
				GameEventEditorRewardsActionData,
				GoldMinePropertyData,
				GoldMineSizePropertyData,
				GoldStoragePropertyData,
				GoldStorageSizePropertyData,
				HeavyTrapPropertyData,
				HeroMagePropertyData,
				HeroNinjaPropertyData,
				HeroPriestPropertyData,
				HeroSwordmanPropertyData,
				IAPConfigData,
				KFameSettingsData,
				LootCoefPropertyData,
				LootMapMultiplierPropertyData,
				LuckyHousePropertyData,
				LuckyHouseSizePropertyData,
				MBaseHeroSettingsData,
				MFameSettingsData,
				MageSkillBlizzardPropertyData,
				MageSkillFrostPropertyData,
				MainBuildingPropertyData,
				MainBuildingSizePropertyData,
				ManaSourcePropertyData,
				ManaSourceSizePropertyData,
				ManaStoragePropertyData,
				ManaStorageSizePropertyData,
				MapCenterPropertyData,
				MapCenterSizePropertyData,
				MatchPlayersSettingsData,
				MatchRulesPropertyData,
				NinjaSkillRefractionPropertyData,
				NinjaSkillWarpPropertyData,
				ObstacleDefinesData,
				OptionHelpData,
				PVEConfigsData,
				PlayerLevelInfoData,
				PlayerTitleBaseData,
				PriestSkillGuardianPropertyData,
				PriestSkillTeleportPropertyData,
				ResearchCenterPropertyData,
				ResearchCenterSizePropertyData,
				RolePropertyData,
				ShieldAutoConfigData,
				ShieldShopConfigData,
				ShrinePropertyData,
				ShrineSizePropertyData,
				SpellCastPropertyData,
				SpellCastSizePropertyData,
				SwordmanSkillCommandPropertyData,
				SwordmanSkillEnergyWavePropertyData,
				TokenExchangeRMBSettingsData,
				TokenExchangeRulesPropertyData,
				TokenExpandInventoryCapacityData,
				Tower1PropertyData,
				Tower1SizePropertyData,
				Tower2PropertyData,
				Tower2SizePropertyData,
				Tower3PropertyData,
				Tower3SizePropertyData,
				Tower4PropertyData,
				Tower4SizePropertyData,
				Tower5PropertyData,
				Tower5SizePropertyData,
				Tower6PropertyData,
				Tower6SizePropertyData,
				Tower7PropertyData,
				Tower7SizePropertyData,
				TrapPropertyData,
				TroopAircraftPropertyData,
				TroopBombPropertyData,
				TroopDragonPropertyData,
				TroopFootmanPropertyData,
				TroopGolemPropertyData,
				TroopGreedPropertyData,
				TroopSniperPropertyData,
				TroopTankPropertyData,
				TroopWorkerPropertyData,
				VipAffectContentData,
				VipItemData,
				WallPropertyData,
				WorkerShackPropertyData,
				WorkerShackSizePropertyData
			};
		}

		/// <summary>
		/// The tables of the table file, in file order.
		/// </summary>
		public List<DataBase> Tables
		{
			// Returns the live list, not a copy. Its entries are in the order LoadFromStream reads
			// them and SaveToStream writes them.
			get { return _tables; }
		}

		/// <summary>
		/// Reads the tables in list order, starting at the stream's current position. The caller
		/// must place the stream at the start of the first table's section. The data must have been
		/// written with the same list order, because nothing in this loop matches a section to a
		/// table except its place in the sequence.
		/// </summary>
		public void LoadFromStream(MemoryStream stream)
		{
			// There is no try or catch. If one table's DeSerialize throws, the tables before it
			// keep what they just read, and the tables after it keep their earlier contents. A
			// failed load can therefore leave the manager partly old and partly new.
			foreach (DataBase table in _tables)
			{
				// Each call consumes its own section and leaves the stream where the next table's
				// section begins. A table that reads too much or too little shifts the start of
				// every section after it.
				table.DeSerialize(stream);
			}
		}

		/// <summary>
		/// Writes the sections in the same list order, from the stream's current position, matching
		/// the order LoadFromStream reads. The two activity-quest tables are left out here as well.
		/// </summary>
		public void SaveToStream(MemoryStream stream)
		{
			// Nothing is written between tables, so the output is simply the sections back to
			// back. If one table throws, the loop stops, and the stream holds only the earlier
			// sections plus whatever that table had written.
			foreach (DataBase table in _tables)
			{
				// The stream is written from its current position and is never rewound or
				// truncated here. A caller reusing a longer stream must set its position and
				// length itself, or old bytes will remain after the new sections.
				table.Serialize(stream);
			}
		}
	}
}
