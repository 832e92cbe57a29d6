/*
 * Holds the player's role state on the client and tracks which parts the scene has changed. Each
 * scalar setter compares the new value with the old one and, on a difference, raises that field's
 * IsFieldChanged flag and isChanged; SetFieldNotChanged lowers them all, heroes' flags included.
 * RefeshFromMacro fills the state without raising flags, GetMacro builds the full wire form back,
 * and the constructor ties onSendChangedMessage to the changeset encoder.
 */
using System.Collections.Generic;
using Message;

namespace Record
{
/// <summary>
/// The player's own record: crystals, fame, experience, level, the production bonus won in
/// stages, the active hero, the equipment slots, and the hero, equipment and stage lists. Mirrors
/// RoleRecordMacro; IsFieldChanged is indexed by FieldId.
/// </summary>
public class RoleRecord : RecordBase
{
	/// <summary>
	/// Each value indexes IsFieldChanged and fieldCount sizes that array, so a new field needs a
	/// value below fieldCount, which then moves up by one.
	/// </summary>
	public enum FieldId {
		uid = 0,
		crystal = 1,
		playerFame = 2,
		playerExp = 3,
		playerLevel = 4,
		goldAdditionProduction = 5,
		energyAdditionProduction = 6,
		currentActiveHeroName = 7,
		maxEquipmentCount = 8,
		heroInfoList = 9,
		equipmentInfoList = 10,
		stageLevelInfoList = 11,
		fieldCount = 12,
	}
	private int crystal;
	private int playerFame;
	private int playerExp;
	private int playerLevel;
	private float goldAdditionProduction;
	private float energyAdditionProduction;
	private int currentActiveHeroName;
	private int maxEquipmentCount;
	public List<RecordHeroInfo> HeroInfoList = new List<RecordHeroInfo>();
	public List<RecordEquipmentInfoMacro> EquipmentInfoList = new List<RecordEquipmentInfoMacro>();
	public List<RecordStageLevelInfo> StageLevelInfoList = new List<RecordStageLevelInfo>();
	public bool[] IsFieldChanged = new bool[(int)FieldId.fieldCount];

	public RoleRecord()
	{
		// Field initializers have already made IsFieldChanged and the empty lists, so this only
		// lowers the flags and sets changedType to unknown.
		SetFieldNotChanged();
		onSendChangedMessage = MapChangesetCollection.Instance().encoder.OnSendChangedMessage_RoleRecord;
	}

	public int Crystal
	{
		get { return crystal; }
		// The flag is raised only on a real difference and is never lowered here: setting 10, then
		// 12, then 10 again leaves crystal marked changed until SetFieldNotChanged.
		set { if(crystal != value)  {IsFieldChanged[(int)FieldId.crystal] = true; isChanged = true;}crystal = value; }
	}
	public int PlayerFame
	{
		get { return playerFame; }
		set { if(playerFame != value)  {IsFieldChanged[(int)FieldId.playerFame] = true; isChanged = true;}playerFame = value; }
	}
	public int PlayerExp
	{
		get { return playerExp; }
		set { if(playerExp != value)  {IsFieldChanged[(int)FieldId.playerExp] = true; isChanged = true;}playerExp = value; }
	}
	public int PlayerLevel
	{
		get { return playerLevel; }
		set { if(playerLevel != value)  {IsFieldChanged[(int)FieldId.playerLevel] = true; isChanged = true;}playerLevel = value; }
	}
	public float GoldAdditionProduction
	{
		get { return goldAdditionProduction; }
		// float.Epsilon is the smallest positive float, so for ordinary values value ± Epsilon
		// rounds back to value and this acts as an exact comparison: 0.5 to 0.5000001 raises the
		// flag. A NaN fails both comparisons and always raises it.
		set { if(!(goldAdditionProduction>=value-float.Epsilon&&goldAdditionProduction<=value+float.Epsilon))  {IsFieldChanged[(int)FieldId.goldAdditionProduction] = true; isChanged = true;}goldAdditionProduction = value; }
	}
	public float EnergyAdditionProduction
	{
		get { return energyAdditionProduction; }
		set { if(!(energyAdditionProduction>=value-float.Epsilon&&energyAdditionProduction<=value+float.Epsilon))  {IsFieldChanged[(int)FieldId.energyAdditionProduction] = true; isChanged = true;}energyAdditionProduction = value; }
	}
	public int CurrentActiveHeroName
	{
		get { return currentActiveHeroName; }
		set { if(currentActiveHeroName != value)  {IsFieldChanged[(int)FieldId.currentActiveHeroName] = true; isChanged = true;}currentActiveHeroName = value; }
	}
	public int MaxEquipmentCount
	{
		get { return maxEquipmentCount; }
		set { if(maxEquipmentCount != value)  {IsFieldChanged[(int)FieldId.maxEquipmentCount] = true; isChanged = true;}maxEquipmentCount = value; }
	}

	/// <summary>
	/// Editing HeroInfoList raises no flag; the caller marks it here so the changed heroes are sent.
	/// </summary>
	public void SetHeroInfoListChanged()
	{
		IsFieldChanged[(int)FieldId.heroInfoList] = true;
		isChanged = true;
	}

	public override void SetFieldNotChanged()
	{
		for (int i = 0;i <IsFieldChanged.Length; ++i) {
			IsFieldChanged[i] = false;
		}
		isChanged = false;
		changedType = MsgDataChangedType.unknown;
		// The heroes' flags are lowered too; equipment entries and stage records are not touched
		// here.
		foreach (RecordHeroInfo hero in HeroInfoList) {
			hero.SetFieldNotChanged();
		}
	}

	public override AbstractMacro GetMacro() {
		// Heroes and stages are converted one by one through their own GetMacro, keeping list
		// order.
		RecordHeroInfoMacro[] heroes = new RecordHeroInfoMacro[HeroInfoList.Count];
		for (int i = 0; i < heroes.Length; i++) {
			heroes[i] = (RecordHeroInfoMacro)HeroInfoList[i].GetMacro();
		}
		RecordStageLevelInfoMacro[] stages = new RecordStageLevelInfoMacro[StageLevelInfoList.Count];
		for (int i = 0; i < stages.Length; i++) {
			stages[i] = (RecordStageLevelInfoMacro)StageLevelInfoList[i].GetMacro();
		}
		// Passes the backing fields, not the properties, and the equipment as a copy made by
		// ToArray.
		return new RoleRecordMacro(uid, crystal, playerFame, playerExp, playerLevel, goldAdditionProduction, energyAdditionProduction,
			currentActiveHeroName, maxEquipmentCount, heroes, EquipmentInfoList.ToArray(), stages, null);
	}

	/// <summary>
	/// Loads the record from the server's macro without marking anything changed. A null list in
	/// the macro leaves that list empty. The stage list is rebuilt by MapDataCollection.
	/// </summary>
	public void RefeshFromMacro(RoleRecordMacro macro)
	{
		// Runs first so the old heroes' flags are lowered before the list is cleared; with a null
		// macro the old values stay but count as unchanged.
		SetFieldNotChanged();
		if (macro == null) {
			return;
		}
		uid = macro.Uid;
		// Writing the backing fields skips the setters, which keeps the flags down.
		crystal = macro.Crystal;
		playerFame = macro.PlayerFame;
		playerExp = macro.PlayerExp;
		playerLevel = macro.PlayerLevel;
		goldAdditionProduction = macro.GoldAdditionProduction;
		energyAdditionProduction = macro.EnergyAdditionProduction;
		currentActiveHeroName = macro.CurrentActiveHeroName;
		maxEquipmentCount = macro.MaxEquipmentCount;
		HeroInfoList.Clear();
		if (macro.HeroInfoList != null) {
			foreach (RecordHeroInfoMacro m in macro.HeroInfoList) {
				RecordHeroInfo hero = new RecordHeroInfo();
				hero.RefeshFromMacro(m);
				HeroInfoList.Add(hero);
			}
		}
		EquipmentInfoList.Clear();
		if (macro.EquipmentInfoList != null) {
			EquipmentInfoList.AddRange(macro.EquipmentInfoList);
		}
	}

	public override RecordType recordType {
		get { return RecordType.RoleRecord; }
	}
}

}
