/*
 * Holds one equipment item's stats and moves them between static definition data, saved records
 * and a binary stream. Building from a record runs fillByName first, which loads quality, type,
 * luck, halo range, required level and skill bonuses from CharacterDefineData.
 * FillPropertyByMarcoArray runs after it, so stored values overwrite the loaded or randomly rolled
 * ones. GetPropertyByMarcoArray and ToRecord build that record. CopyToStream and Fill use a
 * separate fixed-order binary layout that must stay in step. The other members map quality to a
 * colour, lock class-only items to one hero, and test inventory filters.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Message;
using System;
using System.Linq;
using AutoGenerate.Type;
using AutoGenerate.Data;

class EquipmentInfo
{
	public int EquipId;
	public int EquipName;
	public int EquipType;
	public float HeroLife;
	public float HeroDps;
	public float TroopLife;
	public float TroopDps;
	public float HeroLifePercent;
	public float HeroDpsPercent;
	public float TroopLifePercent;
	public float TroopDpsPercent;
	/// <summary>
	/// After fillByName this is a whole number, because the rolled or single value is rounded to
	/// zero decimals.
	/// </summary>
	public float AddLuck;
	public int HaloRange;
	public int EquipAffectHeroSkill;



	/// <summary>
	/// fillByName adds each skill's damage onto the value already held, so a fresh instance starts
	/// from zero.
	/// </summary>
	public float Damage;
	public int Number;
	public int Duration;
	public int CastDistance;
	public int Amount;
	public int RquiredLevel;
	public int Quality;
	public EquipSkillPlus[] SkillPlusList;

	public enum QualityType
	{
		None = 0,
		Rough = 1,
		Common = 2,
		Splendid = 3,
		Superior = 4,
		Epic = 5,
		Lengent = 6,
	}

	public EquipmentInfo() 
	{
	
	}

	/// <summary>
	/// The name is loaded first so that the stored property list can overwrite any value fillByName
	/// rolled at random.
	/// </summary>
	public EquipmentInfo(RecordEquipmentInfoMacro macro)
	{
		EquipId = macro.EquipId;
		EquipName = macro.EquipName;
		fillByName(macro.EquipName);
		FillPropertyByMarcoArray(macro.PropertyList);
	}

	/// <summary>
	/// Returns a six-digit hex RGB string for quality levels one to six; None or any undefined
	/// value reaches the throw below.
	/// </summary>
	public static string GetEquipColorByQuanlity(QualityType quality)
	{
		switch (quality)
		{
			case QualityType.Rough:
				{
					return "CCCCCC";
				}
			case QualityType.Common:
				{
					return "FFFFFF";
				}
			case QualityType.Splendid:
				{
					return "66FF00";
				}
			case QualityType.Superior:
				{
					return "6ACAFF";
				}
			case QualityType.Epic:
				{
					return "CC8CFF";
				}
			case QualityType.Lengent:
				{
					return "FF9900";
				}
		}
		throw new Exception("the equipment quality is unkown" + quality);
	}




	/// <summary>
	/// Fixed at 1000 for every item, whatever its quality or stats.
	/// </summary>
	public int SellPrice
	{
		get
		{
			return 1000;
		}
	}

	/// <summary>
	/// True means the hero may not use the item. A null hero counts as locked. The four class-only
	/// types lock every hero of another class, and all other types are never locked.
	/// </summary>
	public bool IsLockByHeroOnly(HeroInfo hero)
	{
		if (hero == null)
		{
			return true;
		}

		switch ((EquipType)EquipType)
		{
			case AutoGenerate.Type.EquipType.SwordmanOnlyType:
			return (hero.HeroName != (int)HeroName.Swordman);

			case AutoGenerate.Type.EquipType.PriestOnlyType:
			return (hero.HeroName != (int)HeroName.Priest);

			case AutoGenerate.Type.EquipType.MageOnlyType:
			return (hero.HeroName != (int)HeroName.Mage);

			case AutoGenerate.Type.EquipType.NinjaOnlyType:
			return (hero.HeroName != (int)HeroName.Ninja);

			// do not lock other equipment type
			default:
			return false;
		}
	}

	/// <summary>
	/// Gets the name of the icon name from nameType value.
	/// </summary>
	public static string GetIconNameFromNameType(int nameType)
	{
		// Uses the same definition table as fillByName. It reads IconName straight from the
		// returned property with no null check.
		EquipProperty ep = CharacterDefineData.Instance.Manager.EquipPropertyData.GetPropertyByKeyName((EquipName)nameType);
		return ep.IconName;
	}

	public void fillByName(int equipName)
	{
		EquipName en = (EquipName)equipName;
		var info = this;
		EquipProperty eqp = CharacterDefineData.Instance.Manager.EquipPropertyData.GetPropertyByKeyName(en);
		Quality = eqp.Quality;
		info.Quality = eqp.Quality;
		info.EquipName = (int)en;
		info.EquipType = (int)eqp.EquipType;
		info.AddLuck = (eqp.AddLuck.Length == 1) ? eqp.AddLuck[0] : UnityEngine.Random.Range(eqp.AddLuck[0] - 0.49f, eqp.AddLuck[1] + 0.49f);
		info.HaloRange = eqp.HaloRange;
		info.RquiredLevel = eqp.RequiredLevel;
		info.Damage = (float)Math.Round((double)(info.Damage), 2);
		info.AddLuck = (float)Math.Round((double)(info.AddLuck), 0);
		// Array.Clone makes a new array, so this instance's list is not the definition's own
		// array, though the elements are copied shallowly.
		info.SkillPlusList = eqp.SkillPlusList == null ? null : (EquipSkillPlus[])eqp.SkillPlusList.Clone();
		if (SkillPlusList != null)
		{
			foreach (var skill in SkillPlusList)
			{
				// A skill with no damage entries adds nothing to Damage but still adds its other
				// counters below.
				if (skill.Damage == null || skill.Damage.Length == 0)
				{

				}
				else if (skill.Damage.Length == 1)
				{
					// 如果dmg设为一项，则数值精确
					Damage += skill.Damage[0];
				}
				else
				{
					// 如果dmg设为两项，则使用区间数据以产生随机伤害
					Damage += UnityEngine.Random.Range(skill.Damage[0], skill.Damage[1]);
				}
				// These counters add up over all skills and onto whatever the fields already held.
				Number += skill.Number;
				Duration += skill.Duration;
				Amount += skill.Amount;
				CastDistance += skill.CastDistance;
				// Overwritten for each skill, so the last skill in the list decides the value.
				info.EquipAffectHeroSkill = (int)skill.EquipAffectHeroSkill;
			}
		}
	}

	/// <summary>
	/// Each entry overwrites one field chosen by its id. Unknown ids are ignored, and if an id
	/// appears twice the later entry wins. A null or empty list leaves every field as it was.
	/// </summary>
	public void FillPropertyByMarcoArray(EquipmentPropertyMacro[] propertyList)
	{
		if (propertyList == null || propertyList.Length == 0)
		{
			return;
		}

		foreach (EquipmentPropertyMacro macro in propertyList)
		{
			switch ((EquipAttribute)macro.PropertyId)
			{
				case EquipAttribute.HeroLife:
				HeroLife = macro.PropertyValue;
				break;

				case EquipAttribute.HeroLifeP:
				HeroLifePercent = macro.PropertyValue;
				break;

				case EquipAttribute.HeroDps:
				HeroDps = macro.PropertyValue;
				break;

				case EquipAttribute.HeroDpsP:
				HeroDpsPercent = macro.PropertyValue;
				break;

				case EquipAttribute.TroopLife:
				TroopLife = macro.PropertyValue;
				break;

				case EquipAttribute.TroopLifeP:
				TroopLifePercent = macro.PropertyValue;
				break;

				case EquipAttribute.TroopDps:
				TroopDps = macro.PropertyValue;
				break;

				case EquipAttribute.TroopDpsP:
				TroopDpsPercent = macro.PropertyValue;
				break;

				case EquipAttribute.HaloRange:
				// Convert.ToInt32 rounds a fractional value to the nearest integer, ties going to
				// even, rather than truncating, so 3.7 becomes 4.
				HaloRange =  Convert.ToInt32(macro.PropertyValue);
				break;

				case EquipAttribute.AddLuck:
				AddLuck = macro.PropertyValue;
				break;

				case EquipAttribute.Damage:
				Damage = macro.PropertyValue;
				break;

				case EquipAttribute.Number:
				Number =Convert.ToInt32(macro.PropertyValue);
				break;

				case EquipAttribute.Duration:
				Duration = Convert.ToInt32(macro.PropertyValue);
				break;

				case EquipAttribute.CastDistance:
				CastDistance = Convert.ToInt32(macro.PropertyValue);
				break;

				case EquipAttribute.Amount:
				Amount = Convert.ToInt32(macro.PropertyValue);
				break;

				default:
				break;
			}
		}
	}

	/// <summary>
	/// Writes the luck, which fillByName may roll afresh, and the other fields only when nonzero, so
	/// such a stat at zero is left out of the record and reloading leaves whatever fillByName set for it.
	/// </summary>
	public EquipmentPropertyMacro[] GetPropertyByMarcoArray()
	{
		List<EquipmentPropertyMacro> propertyList = new List<EquipmentPropertyMacro>();
		if (Math.Abs(HeroLife) > float.Epsilon)
		{
			propertyList.Add(new EquipmentPropertyMacro((int)EquipAttribute.HeroLife, HeroLife));
		}

		if (Math.Abs(HeroDps) > float.Epsilon)
		{
			propertyList.Add(new EquipmentPropertyMacro((int)EquipAttribute.HeroDps, HeroDps));
		}

		if (Math.Abs(TroopLife) > float.Epsilon)
		{
			propertyList.Add(new EquipmentPropertyMacro((int)EquipAttribute.TroopLife, TroopLife));
		}

		if (Math.Abs(TroopDps) > float.Epsilon)
		{
			propertyList.Add(new EquipmentPropertyMacro((int)EquipAttribute.TroopDps, TroopDps));
		}

		if (Math.Abs(HeroLifePercent) > float.Epsilon)
		{
			propertyList.Add(new EquipmentPropertyMacro((int)EquipAttribute.HeroLifeP, HeroLifePercent));
		}

		if (Math.Abs(HeroDpsPercent) > float.Epsilon)
		{
			propertyList.Add(new EquipmentPropertyMacro((int)EquipAttribute.HeroDpsP, HeroDpsPercent));
		}

		if (Math.Abs(TroopLifePercent) > float.Epsilon)
		{
			propertyList.Add(new EquipmentPropertyMacro((int)EquipAttribute.TroopLifeP, TroopLifePercent));
		}

		if (Math.Abs(TroopDpsPercent) > float.Epsilon)
		{
			propertyList.Add(new EquipmentPropertyMacro((int)EquipAttribute.TroopDpsP, TroopDpsPercent));
		}

		// For the integer fields, comparing against float.Epsilon simply tests for nonzero.
		if (Math.Abs(HaloRange) > float.Epsilon)
		{
			propertyList.Add(new EquipmentPropertyMacro((int)EquipAttribute.HaloRange, HaloRange));
		}

		propertyList.Add(new EquipmentPropertyMacro((int)EquipAttribute.AddLuck, AddLuck));

		if (Math.Abs(Damage) > float.Epsilon)
		{
			propertyList.Add(new EquipmentPropertyMacro((int)EquipAttribute.Damage, Damage));
		}

		if (Math.Abs(Number) > float.Epsilon)
		{
			propertyList.Add(new EquipmentPropertyMacro((int)EquipAttribute.Number, Number));
		}

		if (Math.Abs(Duration) > float.Epsilon)
		{
			propertyList.Add(new EquipmentPropertyMacro((int)EquipAttribute.Duration, Duration));
		}

		if (Math.Abs(CastDistance) > float.Epsilon)
		{
			propertyList.Add(new EquipmentPropertyMacro((int)EquipAttribute.CastDistance, CastDistance));
		}

		if (Math.Abs(Amount) > float.Epsilon)
		{
			propertyList.Add(new EquipmentPropertyMacro((int)EquipAttribute.Amount, Amount));
		}

		return propertyList.ToArray();
	}

	/// <summary>
	/// Covers the same four class-only types as IsLockByHeroOnly and gives the class name. Every
	/// other type gives an empty string.
	/// </summary>
	public string EquipOwner
	{
		get
		{
			switch ((EquipType)EquipType)
			{
				case AutoGenerate.Type.EquipType.SwordmanOnlyType:
				{
					return HeroName.Swordman.ToString();
				}

				case AutoGenerate.Type.EquipType.PriestOnlyType:
				{
					return HeroName.Priest.ToString();
				}

				case AutoGenerate.Type.EquipType.MageOnlyType:
				{
					return HeroName.Mage.ToString();
				}

				case AutoGenerate.Type.EquipType.NinjaOnlyType:
				{
					return HeroName.Ninja.ToString();
				}
					// do not lock other equipment type
				default:
				{
					return string.Empty;
				}
			}
		}
	}

	/// <summary>
	/// Saves only the id, the name and the nonzero property list. The record constructor rebuilds
	/// type, quality, level and skill data from the name.
	/// </summary>
	public RecordEquipmentInfoMacro ToRecord()
	{
		RecordEquipmentInfoMacro macro = new RecordEquipmentInfoMacro()
		{
			EquipName = EquipName,
			EquipId = EquipId,
			PropertyList = GetPropertyByMarcoArray()
		};

		return macro;
	}

	/// <summary>
	/// Writes the name and then ten floats in a fixed order that Fill reads back in the same order.
	/// EquipId, HaloRange and the integer skill counters are not written, so after Fill they come
	/// from fillByName.
	/// </summary>
	public void CopyToStream(MemoryStream stream)
	{
		RecordHelper.WriteInt(stream, EquipName);
		RecordHelper.WriteFloat(stream, HeroLife);
		RecordHelper.WriteFloat(stream, HeroDps);
		RecordHelper.WriteFloat(stream, TroopLife);
		RecordHelper.WriteFloat(stream, TroopDps);
		RecordHelper.WriteFloat(stream, HeroLifePercent);
		RecordHelper.WriteFloat(stream, HeroDpsPercent);
		RecordHelper.WriteFloat(stream, TroopLifePercent);
		RecordHelper.WriteFloat(stream, TroopDpsPercent);
		RecordHelper.WriteFloat(stream, Damage);
		RecordHelper.WriteFloat(stream, AddLuck);
	}

	public void Fill(MemoryStream stream)
	{
		EquipName = RecordHelper.ReadInt(stream);
		// Must run after the name is read and before the floats, so the stored Damage and AddLuck
		// replace the values fillByName rolled.
		fillByName(EquipName);
		HeroLife = RecordHelper.ReadFloat(stream);
		HeroDps = RecordHelper.ReadFloat(stream);
		TroopLife = RecordHelper.ReadFloat(stream);
		TroopDps = RecordHelper.ReadFloat(stream);

		HeroLifePercent = RecordHelper.ReadFloat(stream);
		HeroDpsPercent = RecordHelper.ReadFloat(stream);
		TroopLifePercent = RecordHelper.ReadFloat(stream);
		TroopDpsPercent = RecordHelper.ReadFloat(stream);
		Damage = RecordHelper.ReadFloat(stream);
		AddLuck = RecordHelper.ReadFloat(stream);
	}

	/// <summary>
	/// The text starts with a separator and leaves out Damage and AddLuck.
	/// </summary>
	public override string ToString()
	{
		StringBuilder builder = new StringBuilder();
		builder.Append(", ");
		builder.Append("EquipName = ");
		builder.Append((EquipName)EquipName);
		builder.Append(", ");
		builder.Append("HeroLife = ");
		builder.Append(HeroLife);
		builder.Append(", ");
		builder.Append("HeroDps = ");
		builder.Append(HeroDps);
		builder.Append(", ");
		builder.Append("TroopLife = ");
		builder.Append(TroopLife);
		builder.Append(", ");
		builder.Append("TroopDps = ");
		builder.Append(TroopDps);
		builder.Append(", ");

		builder.Append("HeroLifePercent = ");
		builder.Append(HeroLifePercent);
		builder.Append(", ");
		builder.Append("HeroDpsPercent = ");
		builder.Append(HeroDpsPercent);
		builder.Append(", ");
		builder.Append("TroopLifePercent = ");
		builder.Append(TroopLifePercent);
		builder.Append(", ");
		builder.Append("TroopDpsPercent = ");
		builder.Append(TroopDpsPercent);

		return builder.ToString();
	}

	public static String GetEquipmentName(EquipName equipName)
	{
		// The localization key is "ITEM_" followed by the enum member's name.
		return Localization.instance.Get("ITEM_" + equipName.ToString());
	}


    public bool IsBelongFilter(InventoryFilterType filterType)
    {
        // Tolerance for treating a float stat as nonzero. An item matches a stat filter if either
        // its flat or its percentage value exceeds it.
        float delta = 0.001f;

        switch (filterType)
        {
            case InventoryFilterType.All:
                return true;
            case InventoryFilterType.HeroHp:
                return Mathf.Abs(HeroLife) > delta || Mathf.Abs(HeroLifePercent) > delta;
            case InventoryFilterType.HeroDps:
                return Mathf.Abs(HeroDps) > delta || Mathf.Abs(HeroDpsPercent) > delta;
            case InventoryFilterType.TroopHp:
                return Mathf.Abs(TroopLife) > delta || Mathf.Abs(TroopLifePercent) > delta;
            case InventoryFilterType.TroopDps:
                return Mathf.Abs(TroopDps) > delta || Mathf.Abs(TroopDpsPercent) > delta;
            case InventoryFilterType.Special:
                return EquipType == (int)EquipmentType.GhostLaurelType ||
                    EquipType == (int)EquipmentType.RoseType || EquipType == (int)EquipmentType.DrunkWineType || EquipType == (int)EquipmentType.MiracleType;
            case InventoryFilterType.AddLuck:
                // Only positive luck matches. Any filter value not handled above reaches the
                // throw.
                return AddLuck > 0;
        }
        throw new Exception("the filter type can not be found" + filterType);
    }
}
