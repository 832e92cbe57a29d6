using System.Collections.Generic;
using Message;

namespace Record
{
/// <summary>
/// The state of one achievement: unlocked (1), its bonus claimed (1), and the count reached when
/// it was unlocked.
/// </summary>
public class RecordAchievement : RecordBase
{
	public short Id;
	public int Unlocked;
	public int Claimed;
	public int CompleteNum;

	public override void SetFieldNotChanged()
	{
		isChanged = false;
		changedType = MsgDataChangedType.unknown;
	}

	public override RecordType recordType {
		get { return RecordType.RecordAchievement; }
	}

	public void RefeshFromMacro(AchievementMacro macro)
	{
		Id = (short)macro.Uid;
		Unlocked = macro.Unlocked ? 1 : 0;
		Claimed = macro.Claimed ? 1 : 0;
		CompleteNum = macro.CompleteNum;
		SetFieldNotChanged();
	}
}

/// <summary>
/// The states of all achievements the player has reached.
/// </summary>
public class RecordAchievementList : RecordBase
{
	public List<RecordAchievement> dataList = new List<RecordAchievement>();

	public override void SetFieldNotChanged()
	{
		isChanged = false;
		changedType = MsgDataChangedType.unknown;
	}

	public override RecordType recordType {
		get { return RecordType.RecordAchievementList; }
	}

	/// <summary>
	/// Replaces the list by the server's; null leaves it empty.
	/// </summary>
	public void RefeshFromMacro(AchievementMacro[] macros)
	{
		dataList.Clear();
		if (macros == null) {
			return;
		}
		foreach (AchievementMacro macro in macros) {
			RecordAchievement achv = new RecordAchievement();
			achv.RefeshFromMacro(macro);
			dataList.Add(achv);
		}
	}
}

/// <summary>
/// The running counts the achievements are measured on.
/// </summary>
public class RecordAchievementData : RecordBase
{
	public int MpBattleWin;
	public int CleanObstacles;
	public int LootTotalGold;
	public int LootTotalEnergy;
	public int BringDownBase;
	public int MpDefendSucess;
	public int DonateCount;
	public int WinFame;

	public override void SetFieldNotChanged()
	{
		isChanged = false;
		changedType = MsgDataChangedType.unknown;
	}

	public override RecordType recordType {
		get { return RecordType.RecordAchievementData; }
	}

	public void RefeshFromMacro(AchievementDataMacro macro)
	{
		if (macro == null) {
			return;
		}
		MpBattleWin = macro.MpBattleWin;
		CleanObstacles = macro.CleanObstacles;
		LootTotalGold = macro.LootTotalGold;
		LootTotalEnergy = macro.LootTotalEnergy;
		BringDownBase = macro.BringDownBase;
		MpDefendSucess = macro.MpDefendSucess;
		DonateCount = macro.DonateCount;
		WinFame = macro.WinFame;
	}
}

}
