/*
 * Typed game-data records are copied from database row objects and turned into a flat binary form
 * and back. Each class pairs with one db_ row type: FillByDb copies that row's fields, and
 * Serialize and DeSerialize write or read the same fields in one fixed order through RecordHelper.
 * Enum fields are stored as their int value. Each array is stored as a short count followed by its
 * elements. EquipProperty is the only record that nests others: it builds an EquipSkillPlus list
 * from a manager lookup and writes those records inline inside its own.
 */
using UnityEngine;
using System.IO;
using System;
using System.Linq.Expressions;
using AutoGenerate.Type;
using AutoGenerate.DbClass;

namespace AutoGenerate.Data
{
		/// <summary>
		/// One weighted entry per ID, grouped by Group and SubGroup and tied to an EquipType;
		/// stored as five ints.
		/// </summary>
		[System.Serializable]
		public class EquipDropRule : PropertyBase
		{
				public int ID;
				public EquipType EquipType;
				public int Weight;
				public int SubGroup;
				public int Group;

				public EquipDropRule ()
				{
				}
				/// <summary>
				/// The argument must really be a db_equip_drop_rule, because the as-cast gives null
				/// for any other type and the next line would then throw NullReferenceException.
				/// </summary>
				public void FillByDb (db_base data)
				{
						var _data = data as db_equip_drop_rule;
						ID = _data.ID;
						EquipType = _data.EquipType;
						Weight = _data.Weight;
						SubGroup = _data.SubGroup;
						Group = _data.Group;
				}
				/// <summary>
				/// The record has no field tags or length header, so the write order here is the
				/// whole format; DeSerialize must read the same five ints in the same order.
				/// </summary>
				public override void Serialize (MemoryStream stream)
				{
						RecordHelper.WriteInt (stream, ID);
						RecordHelper.WriteInt (stream, (int)EquipType);
						RecordHelper.WriteInt (stream, Weight);
						RecordHelper.WriteInt (stream, SubGroup);
						RecordHelper.WriteInt (stream, Group);
				}

				/// <summary>
				/// Reads the five ints back in the order Serialize wrote them; reordering either
				/// side silently moves values between fields instead of failing.
				/// </summary>
				public override void DeSerialize (MemoryStream stream)
				{
						ID = RecordHelper.ReadInt (stream);
						// The enum travels as its int value; the cast accepts any int, including
						// one with no named EquipType member.
						EquipType = (EquipType)RecordHelper.ReadInt (stream);
						Weight = RecordHelper.ReadInt (stream);
						SubGroup = RecordHelper.ReadInt (stream);
						Group = RecordHelper.ReadInt (stream);							
				}
		}

		/// <summary>
		/// A block of integer tuning values keyed by ID, stored as seven ints in declaration order.
		/// </summary>
		[System.Serializable]
		public class EquipDropSetting : PropertyBase
		{
				public int ID;
				public int RateLuckMax;
				public int LevelRange;
				public int RangeBUpMax;
				public int RangeBDownMin;
				public int RangeCAdjust;
				public int LevelLimitMax;

				public EquipDropSetting ()
				{
				}
				/// <summary>
				/// Needs a db_equip_drop_setting; any other db_base makes the as-cast return null
				/// and the first field access throw.
				/// </summary>
				public void FillByDb (db_base data)
				{
						var _data = data as db_equip_drop_setting;
						ID = _data.ID;
						RateLuckMax = _data.RateLuckMax;
						LevelRange = _data.LevelRange;
						RangeBUpMax = _data.RangeBUpMax;
						RangeBDownMin = _data.RangeBDownMin;
						RangeCAdjust = _data.RangeCAdjust;
						LevelLimitMax = _data.LevelLimitMax;
				}
				/// <summary>
				/// Seven ints in a fixed order with no tags, so a field added here must also be
				/// read at the same position in DeSerialize.
				/// </summary>
				public override void Serialize (MemoryStream stream)
				{
						RecordHelper.WriteInt (stream, ID);
						RecordHelper.WriteInt (stream, RateLuckMax);
						RecordHelper.WriteInt (stream, LevelRange);
						RecordHelper.WriteInt (stream, RangeBUpMax);
						RecordHelper.WriteInt (stream, RangeBDownMin);
						RecordHelper.WriteInt (stream, RangeCAdjust);
						RecordHelper.WriteInt (stream, LevelLimitMax);
				}

				/// <summary>
				/// Mirrors Serialize one read per field; the stream position must sit at the start
				/// of this record when called.
				/// </summary>
				public override void DeSerialize (MemoryStream stream)
				{
						ID = RecordHelper.ReadInt (stream);
						RateLuckMax = RecordHelper.ReadInt (stream);
						LevelRange = RecordHelper.ReadInt (stream);
						RangeBUpMax = RecordHelper.ReadInt (stream);
						RangeBDownMin = RecordHelper.ReadInt (stream);
						RangeCAdjust = RecordHelper.ReadInt (stream);
						LevelLimitMax = RecordHelper.ReadInt (stream);							
				}
		}

		/// <summary>
		/// Stat record for one piece of equipment, keyed by EquipName, with flat and P-suffixed
		/// hero and troop values, level bounds, quality, an AddLuck int array and a nested
		/// EquipSkillPlus list.
		/// </summary>
		[System.Serializable]
		public class EquipProperty : PropertyBase
		{
				public EquipName EquipName;
				public string IconName;
				public EquipType EquipType;
				public float HeroLife;
				public float HeroLifeP;
				public float HeroDps;
				public float HeroDpsP;
				public float TroopLife;
				public float TroopLifeP;
				public float TroopDps;
				public float TroopDpsP;
				public int HaloRange;
				public int[] AddLuck;
				public int Weight;
				public int RequiredLevel;
				public int LevelMin;
				public int LevelMax;
				public int Quality;
				/// <summary>
				/// Built by FillByDb from the manager lookup, or by DeSerialize from the stream;
				/// Serialize reads its Length, so it must be non-null before writing.
				/// </summary>
				public EquipSkillPlus[] SkillPlusList;
				/// <summary>
				/// Lookup source used only by FillByDb; it is not written by Serialize or restored
				/// by DeSerialize, so it must be assigned before FillByDb runs.
				/// </summary>
				public db_equip_skill_plus_manager db_equip_skill_plus_manager;

				public EquipProperty ()
				{
				}
				/// <summary>
				/// Copies the scalar and array fields from a db_equip_property, then asks the
				/// manager for every skill-plus row whose foreign key is this EquipName and wraps
				/// each one in a new EquipSkillPlus.
				/// </summary>
				public void FillByDb (db_base data)
				{
						var _data = data as db_equip_property;
						EquipName = _data.EquipName;
						IconName = _data.IconName;
						EquipType = _data.EquipType;
						HeroLife = _data.HeroLife;
						HeroLifeP = _data.HeroLifeP;
						HeroDps = _data.HeroDps;
						HeroDpsP = _data.HeroDpsP;
						TroopLife = _data.TroopLife;
						TroopLifeP = _data.TroopLifeP;
						TroopDps = _data.TroopDps;
						TroopDpsP = _data.TroopDpsP;
						HaloRange = _data.HaloRange;
						AddLuck = _data.AddLuck;
						Weight = _data.Weight;
						RequiredLevel = _data.RequiredLevel;
						LevelMin = _data.LevelMin;
						LevelMax = _data.LevelMax;
						Quality = _data.Quality;
						// EquipName must already be set by the line above, because it is the key
						// passed to the lookup; the returned elements keep their order in
						// SkillPlusList.
						var _list_SkillPlusList = db_equip_skill_plus_manager.GeDbByForeignKey (EquipName);
						SkillPlusList = new EquipSkillPlus[_list_SkillPlusList.Length];
						for (var ii = 0; ii < _list_SkillPlusList.Length; ii++) {
								SkillPlusList [ii] = new EquipSkillPlus ();
								// Each lookup result is cast to db_equip_skill_plus;
								// EquipSkillPlus.FillByDb does its own as-cast, so a row of
								// another type ends in a NullReferenceException there.
								SkillPlusList [ii].FillByDb (_list_SkillPlusList [ii] as db_equip_skill_plus);
						}
				}
				/// <summary>
				/// Writes scalars, then AddLuck as count plus ints, then more scalars, then the
				/// skill-plus count followed by each nested record's own bytes.
				/// </summary>
				public override void Serialize (MemoryStream stream)
				{
						RecordHelper.WriteInt (stream, (int)EquipName);
						RecordHelper.WriteString (stream, IconName);
						RecordHelper.WriteInt (stream, (int)EquipType);
						RecordHelper.WriteFloat (stream, HeroLife);
						RecordHelper.WriteFloat (stream, HeroLifeP);
						RecordHelper.WriteFloat (stream, HeroDps);
						RecordHelper.WriteFloat (stream, HeroDpsP);
						RecordHelper.WriteFloat (stream, TroopLife);
						RecordHelper.WriteFloat (stream, TroopLifeP);
						RecordHelper.WriteFloat (stream, TroopDps);
						RecordHelper.WriteFloat (stream, TroopDpsP);
						RecordHelper.WriteInt (stream, HaloRange);
						// For AddLuck = {3, 5} this writes the short 2 followed by the ints 3 and
						// 5; DeSerialize reads the short first to size the new array.
						RecordHelper.WriteShort (stream, (short)AddLuck.Length);
						foreach (var ii in AddLuck) {
								RecordHelper.WriteInt (stream, ii);
						}
						RecordHelper.WriteInt (stream, Weight);
						RecordHelper.WriteInt (stream, RequiredLevel);
						RecordHelper.WriteInt (stream, LevelMin);
						RecordHelper.WriteInt (stream, LevelMax);
						RecordHelper.WriteInt (stream, Quality);

						// The nested records have no length of their own in the stream, so the
						// reader can only find where each ends by calling
						// EquipSkillPlus.DeSerialize in the same order.
						RecordHelper.WriteShort (stream, (short)SkillPlusList.Length);
						foreach (var iii in SkillPlusList) {
								iii.Serialize (stream);
						}
				}

				/// <summary>
				/// Reads in exactly the order Serialize wrote: scalars, AddLuck count and items,
				/// the remaining ints, then the nested skill-plus records.
				/// </summary>
				public override void DeSerialize (MemoryStream stream)
				{
						EquipName = (EquipName)RecordHelper.ReadInt (stream);
						IconName = RecordHelper.ReadString (stream);
						EquipType = (EquipType)RecordHelper.ReadInt (stream);
						HeroLife = RecordHelper.ReadFloat (stream);
						HeroLifeP = RecordHelper.ReadFloat (stream);
						HeroDps = RecordHelper.ReadFloat (stream);
						HeroDpsP = RecordHelper.ReadFloat (stream);
						TroopLife = RecordHelper.ReadFloat (stream);
						TroopLifeP = RecordHelper.ReadFloat (stream);
						TroopDps = RecordHelper.ReadFloat (stream);
						TroopDpsP = RecordHelper.ReadFloat (stream);
						HaloRange = RecordHelper.ReadInt (stream);							
						// A fresh array is allocated from the stored count, so a count of zero
						// gives an empty array rather than null.
						var  Lenght_AddLuck = RecordHelper.ReadShort (stream);
						AddLuck = new int[Lenght_AddLuck];
						for (var ii = 0; ii < Lenght_AddLuck; ii++) {
								AddLuck [ii] = RecordHelper.ReadInt (stream);
						}
						Weight = RecordHelper.ReadInt (stream);
						RequiredLevel = RecordHelper.ReadInt (stream);
						LevelMin = RecordHelper.ReadInt (stream);
						LevelMax = RecordHelper.ReadInt (stream);
						Quality = RecordHelper.ReadInt (stream);							
						// Each nested record is created empty and fills itself from the current
						// stream position, leaving the position at the start of the next one.
						var  Lenght_SkillPlusList = RecordHelper.ReadShort (stream);
						SkillPlusList = new EquipSkillPlus[Lenght_SkillPlusList];
						for (var ii = 0; ii < Lenght_SkillPlusList; ii++) {
								SkillPlusList [ii] = new EquipSkillPlus ();
								SkillPlusList [ii].DeSerialize (stream);
						}
				}
		}

		/// <summary>
		/// One row of float multipliers per Quality value, one for each hero and troop stat that
		/// EquipProperty also carries.
		/// </summary>
		[System.Serializable]
		public class EquipQualitySetting : PropertyBase
		{
				public int Quality;
				public float xHeroLife;
				public float xHeroLifeP;
				public float xHeroDps;
				public float xHeroDpsP;
				public float xTroopLife;
				public float xTroopLifeP;
				public float xTroopDps;
				public float xTroopDpsP;

				public EquipQualitySetting ()
				{
				}
				/// <summary>
				/// Needs a db_equip_quality_setting; the as-cast turns any other type into null and
				/// the copy throws.
				/// </summary>
				public void FillByDb (db_base data)
				{
						var _data = data as db_equip_quality_setting;
						Quality = _data.Quality;
						xHeroLife = _data.xHeroLife;
						xHeroLifeP = _data.xHeroLifeP;
						xHeroDps = _data.xHeroDps;
						xHeroDpsP = _data.xHeroDpsP;
						xTroopLife = _data.xTroopLife;
						xTroopLifeP = _data.xTroopLifeP;
						xTroopDps = _data.xTroopDps;
						xTroopDpsP = _data.xTroopDpsP;
				}
				/// <summary>
				/// Quality goes first as an int, then the eight floats in declaration order.
				/// </summary>
				public override void Serialize (MemoryStream stream)
				{
						RecordHelper.WriteInt (stream, Quality);
						RecordHelper.WriteFloat (stream, xHeroLife);
						RecordHelper.WriteFloat (stream, xHeroLifeP);
						RecordHelper.WriteFloat (stream, xHeroDps);
						RecordHelper.WriteFloat (stream, xHeroDpsP);
						RecordHelper.WriteFloat (stream, xTroopLife);
						RecordHelper.WriteFloat (stream, xTroopLifeP);
						RecordHelper.WriteFloat (stream, xTroopDps);
						RecordHelper.WriteFloat (stream, xTroopDpsP);
				}

				/// <summary>
				/// Reads the int and the eight floats back in the same order as Serialize.
				/// </summary>
				public override void DeSerialize (MemoryStream stream)
				{
						Quality = RecordHelper.ReadInt (stream);
						xHeroLife = RecordHelper.ReadFloat (stream);
						xHeroLifeP = RecordHelper.ReadFloat (stream);
						xHeroDps = RecordHelper.ReadFloat (stream);
						xHeroDpsP = RecordHelper.ReadFloat (stream);
						xTroopLife = RecordHelper.ReadFloat (stream);
						xTroopLifeP = RecordHelper.ReadFloat (stream);
						xTroopDps = RecordHelper.ReadFloat (stream);
						xTroopDpsP = RecordHelper.ReadFloat (stream);							
				}
		}

		/// <summary>
		/// A skill bonus entry tied to one HeroSkill, with a float Damage array and integer Number,
		/// Duration, CastDistance and Amount; it is also stored inline inside EquipProperty
		/// records.
		/// </summary>
		[System.Serializable]
		public class EquipSkillPlus : PropertyBase
		{
				public int ID;
				public HeroSkill EquipAffectHeroSkill;
				public float[] Damage;
				public int Number;
				public int Duration;
				public int CastDistance;
				public int Amount;

				public EquipSkillPlus ()
				{
				}
				/// <summary>
				/// Needs a db_equip_skill_plus; EquipProperty.FillByDb passes its lookup results
				/// here one by one.
				/// </summary>
				public void FillByDb (db_base data)
				{
						var _data = data as db_equip_skill_plus;
						ID = _data.ID;
						EquipAffectHeroSkill = _data.EquipAffectHeroSkill;
						Damage = _data.Damage;
						Number = _data.Number;
						Duration = _data.Duration;
						CastDistance = _data.CastDistance;
						Amount = _data.Amount;
				}
				/// <summary>
				/// Its layout is part of EquipProperty's layout, since EquipProperty writes these
				/// records back to back with no separators.
				/// </summary>
				public override void Serialize (MemoryStream stream)
				{
						RecordHelper.WriteInt (stream, ID);
						RecordHelper.WriteInt (stream, (int)EquipAffectHeroSkill);
						// Damage must be non-null, because its Length becomes the short count that
						// precedes the floats.
						RecordHelper.WriteShort (stream, (short)Damage.Length);
						foreach (var ii in Damage) {
								RecordHelper.WriteFloat (stream, ii);
						}
						RecordHelper.WriteInt (stream, Number);
						RecordHelper.WriteInt (stream, Duration);
						RecordHelper.WriteInt (stream, CastDistance);
						RecordHelper.WriteInt (stream, Amount);
				}

				/// <summary>
				/// Reads back ID, skill, the Damage count and floats, then the four ints, consuming
				/// exactly what Serialize wrote so the next nested record starts in the right
				/// place.
				/// </summary>
				public override void DeSerialize (MemoryStream stream)
				{
						ID = RecordHelper.ReadInt (stream);
						EquipAffectHeroSkill = (HeroSkill)RecordHelper.ReadInt (stream);
						// The short count sizes the new Damage array; zero yields an empty array.
						var  Lenght_Damage = RecordHelper.ReadShort (stream);
						Damage = new float[Lenght_Damage];
						for (var ii = 0; ii < Lenght_Damage; ii++) {
								Damage [ii] = RecordHelper.ReadFloat (stream);
						}
						Number = RecordHelper.ReadInt (stream);
						Duration = RecordHelper.ReadInt (stream);
						CastDistance = RecordHelper.ReadInt (stream);
						Amount = RecordHelper.ReadInt (stream);							
				}
		}

		/// <summary>
		/// One step in an event script, holding its own ID, a type code, the ID of the action
		/// started next, a saved action ID, a tip text key and a pause flag.
		/// </summary>
		[System.Serializable]
		public class GameEventEditorAction : PropertyBase
		{
				public int ActionID;
				public int ActionType;
				public int StartNextAction;
				public int SaveActionID;
				public string TipTextID;
				public bool IsPause;

				public GameEventEditorAction ()
				{
				}
				/// <summary>
				/// Source rows are db_Action; any other db_base makes the as-cast return null and
				/// the copy throw.
				/// </summary>
				public void FillByDb (db_base data)
				{
						var _data = data as db_Action;
						ActionID = _data.ActionID;
						ActionType = _data.ActionType;
						StartNextAction = _data.StartNextAction;
						SaveActionID = _data.SaveActionID;
						TipTextID = _data.TipTextID;
						IsPause = _data.IsPause;
				}
				/// <summary>
				/// Four ints, a string and a bool, in that order, which DeSerialize repeats
				/// exactly.
				/// </summary>
				public override void Serialize (MemoryStream stream)
				{
						RecordHelper.WriteInt (stream, ActionID);
						RecordHelper.WriteInt (stream, ActionType);
						RecordHelper.WriteInt (stream, StartNextAction);
						RecordHelper.WriteInt (stream, SaveActionID);
						RecordHelper.WriteString (stream, TipTextID);
						// The flag goes through RecordHelper's bool writer, so its stored form is
						// whatever ReadBool expects on the read side.
						RecordHelper.WriteBool (stream, IsPause);
				}

				/// <summary>
				/// Reads the ints, string and bool in the same order as Serialize.
				/// </summary>
				public override void DeSerialize (MemoryStream stream)
				{
						ActionID = RecordHelper.ReadInt (stream);
						ActionType = RecordHelper.ReadInt (stream);
						StartNextAction = RecordHelper.ReadInt (stream);
						SaveActionID = RecordHelper.ReadInt (stream);
						TipTextID = RecordHelper.ReadString (stream);
						IsPause = RecordHelper.ReadBool (stream);							
				}
		}

		/// <summary>
		/// Settings for a dialog step: head and text-box choices stored as enums, plus two string
		/// arrays of text keys and shown heads.
		/// </summary>
		[System.Serializable]
		public class GameEventEditorDialogAction : PropertyBase
		{
				public int ActionType;
				public DialogHeadType DialogHead;
				public AnchorPoint DialogHeadPostion;
				public TextBoxType DialogTextBoxType;
				public TextBoxSize DialogTextBoxSize;
				public AnchorPoint TextBoxPostion;
				public string[] DialogTextID;
				public string[] ShowHeads;

				public GameEventEditorDialogAction ()
				{
				}
				/// <summary>
				/// Needs a db_DialogAction; the two string arrays are assigned straight from the
				/// row.
				/// </summary>
				public void FillByDb (db_base data)
				{
						var _data = data as db_DialogAction;
						ActionType = _data.ActionType;
						DialogHead = _data.DialogHead;
						DialogHeadPostion = _data.DialogHeadPostion;
						DialogTextBoxType = _data.DialogTextBoxType;
						DialogTextBoxSize = _data.DialogTextBoxSize;
						TextBoxPostion = _data.TextBoxPostion;
						DialogTextID = _data.DialogTextID;
						ShowHeads = _data.ShowHeads;
				}
				/// <summary>
				/// The five enum fields are written as ints, then DialogTextID and ShowHeads, each
				/// as a short count followed by its strings.
				/// </summary>
				public override void Serialize (MemoryStream stream)
				{
						RecordHelper.WriteInt (stream, ActionType);
						RecordHelper.WriteInt (stream, (int)DialogHead);
						RecordHelper.WriteInt (stream, (int)DialogHeadPostion);
						RecordHelper.WriteInt (stream, (int)DialogTextBoxType);
						RecordHelper.WriteInt (stream, (int)DialogTextBoxSize);
						RecordHelper.WriteInt (stream, (int)TextBoxPostion);
						RecordHelper.WriteShort (stream, (short)DialogTextID.Length);
						foreach (var ii in DialogTextID) {
								RecordHelper.WriteString (stream, ii);
						}
						// ShowHeads gets its own count, so the two arrays may differ in length and
						// both must be non-null.
						RecordHelper.WriteShort (stream, (short)ShowHeads.Length);
						foreach (var iii in ShowHeads) {
								RecordHelper.WriteString (stream, iii);
						}
				}

				/// <summary>
				/// Reads the type code and five enum ints, then rebuilds both string arrays from
				/// their stored counts.
				/// </summary>
				public override void DeSerialize (MemoryStream stream)
				{
						ActionType = RecordHelper.ReadInt (stream);
						DialogHead = (DialogHeadType)RecordHelper.ReadInt (stream);
						DialogHeadPostion = (AnchorPoint)RecordHelper.ReadInt (stream);
						DialogTextBoxType = (TextBoxType)RecordHelper.ReadInt (stream);
						DialogTextBoxSize = (TextBoxSize)RecordHelper.ReadInt (stream);
						TextBoxPostion = (AnchorPoint)RecordHelper.ReadInt (stream);
						// The first count belongs only to DialogTextID; reading it as the
						// ShowHeads count would shift every later read.
						var  Lenght_DialogTextID = RecordHelper.ReadShort (stream);
						DialogTextID = new string[Lenght_DialogTextID];
						for (var ii = 0; ii < Lenght_DialogTextID; ii++) {
								DialogTextID [ii] = RecordHelper.ReadString (stream);
						}							
						var  Lenght_ShowHeads = RecordHelper.ReadShort (stream);
						ShowHeads = new string[Lenght_ShowHeads];
						for (var ii = 0; ii < Lenght_ShowHeads; ii++) {
								ShowHeads [ii] = RecordHelper.ReadString (stream);
						}
				}
		}

		/// <summary>
		/// Event record holding an ID, an EventStartCondition enum, a condition string, the next
		/// event's ID and the ID of the action it starts.
		/// </summary>
		[System.Serializable]
		public class GameEventEditorEvent : PropertyBase
		{
				public int EventID;
				public EventStartCondition EventStart;
				public string ConditionID;
				public int StartNextEvent;
				public int EventStartActionID;

				public GameEventEditorEvent ()
				{
				}
				/// <summary>
				/// Needs a db_Event; the as-cast gives null for any other type.
				/// </summary>
				public void FillByDb (db_base data)
				{
						var _data = data as db_Event;
						EventID = _data.EventID;
						EventStart = _data.EventStart;
						ConditionID = _data.ConditionID;
						StartNextEvent = _data.StartNextEvent;
						EventStartActionID = _data.EventStartActionID;
				}
				/// <summary>
				/// The enum is stored as an int and ConditionID as a string between the int fields,
				/// and DeSerialize keeps this exact order.
				/// </summary>
				public override void Serialize (MemoryStream stream)
				{
						RecordHelper.WriteInt (stream, EventID);
						RecordHelper.WriteInt (stream, (int)EventStart);
						RecordHelper.WriteString (stream, ConditionID);
						RecordHelper.WriteInt (stream, StartNextEvent);
						RecordHelper.WriteInt (stream, EventStartActionID);
				}

				/// <summary>
				/// Reads the five values back in the order they were written.
				/// </summary>
				public override void DeSerialize (MemoryStream stream)
				{
						EventID = RecordHelper.ReadInt (stream);
						EventStart = (EventStartCondition)RecordHelper.ReadInt (stream);
						ConditionID = RecordHelper.ReadString (stream);
						StartNextEvent = RecordHelper.ReadInt (stream);
						EventStartActionID = RecordHelper.ReadInt (stream);							
				}
		}

		/// <summary>
		/// Set-up step that places troops and a hero: three troop arrays, the hero's type and
		/// level, and an array of hero skill numbers.
		/// </summary>
		[System.Serializable]
		public class GameEventEditorInitTroops : PropertyBase
		{
				public int ActionType;
				public string[] TroopsType;
				public int[] TroopsLV;
				public int[] TroopsNumber;
				public HeroName HeroType;
				public int HeroLV;
				public int[] HeroSkillsNumber;

				public GameEventEditorInitTroops ()
				{
				}
				/// <summary>
				/// Needs a db_InitTroops; all four arrays are taken as-is from the row.
				/// </summary>
				public void FillByDb (db_base data)
				{
						var _data = data as db_InitTroops;
						ActionType = _data.ActionType;
						TroopsType = _data.TroopsType;
						TroopsLV = _data.TroopsLV;
						TroopsNumber = _data.TroopsNumber;
						HeroType = _data.HeroType;
						HeroLV = _data.HeroLV;
						HeroSkillsNumber = _data.HeroSkillsNumber;
				}
				/// <summary>
				/// Each array is written as its own short count followed by items, so TroopsType,
				/// TroopsLV and TroopsNumber keep whatever lengths they have; nothing here ties
				/// them to each other.
				/// </summary>
				public override void Serialize (MemoryStream stream)
				{
						RecordHelper.WriteInt (stream, ActionType);
						RecordHelper.WriteShort (stream, (short)TroopsType.Length);
						foreach (var ii in TroopsType) {
								RecordHelper.WriteString (stream, ii);
						}
						RecordHelper.WriteShort (stream, (short)TroopsLV.Length);
						foreach (var iii in TroopsLV) {
								RecordHelper.WriteInt (stream, iii);
						}
						RecordHelper.WriteShort (stream, (short)TroopsNumber.Length);
						foreach (var iv in TroopsNumber) {
								RecordHelper.WriteInt (stream, iv);
						}
						RecordHelper.WriteInt (stream, (int)HeroType);
						RecordHelper.WriteInt (stream, HeroLV);
						RecordHelper.WriteShort (stream, (short)HeroSkillsNumber.Length);
						foreach (var v in HeroSkillsNumber) {
								RecordHelper.WriteInt (stream, v);
						}
				}

				/// <summary>
				/// Rebuilds the three troop arrays, reads the hero type and level, then rebuilds
				/// HeroSkillsNumber, each array sized from the count just read.
				/// </summary>
				public override void DeSerialize (MemoryStream stream)
				{
						ActionType = RecordHelper.ReadInt (stream);
						var  Lenght_TroopsType = RecordHelper.ReadShort (stream);
						TroopsType = new string[Lenght_TroopsType];
						for (var ii = 0; ii < Lenght_TroopsType; ii++) {
								TroopsType [ii] = RecordHelper.ReadString (stream);
						}							
						var  Lenght_TroopsLV = RecordHelper.ReadShort (stream);
						TroopsLV = new int[Lenght_TroopsLV];
						for (var ii = 0; ii < Lenght_TroopsLV; ii++) {
								TroopsLV [ii] = RecordHelper.ReadInt (stream);
						}							
						var  Lenght_TroopsNumber = RecordHelper.ReadShort (stream);
						TroopsNumber = new int[Lenght_TroopsNumber];
						for (var ii = 0; ii < Lenght_TroopsNumber; ii++) {
								TroopsNumber [ii] = RecordHelper.ReadInt (stream);
						}
						HeroType = (HeroName)RecordHelper.ReadInt (stream);
						HeroLV = RecordHelper.ReadInt (stream);							
						var  Lenght_HeroSkillsNumber = RecordHelper.ReadShort (stream);
						HeroSkillsNumber = new int[Lenght_HeroSkillsNumber];
						for (var ii = 0; ii < Lenght_HeroSkillsNumber; ii++) {
								HeroSkillsNumber [ii] = RecordHelper.ReadInt (stream);
						}
				}
		}

		/// <summary>
		/// Step that sets a running-state enum and a finish-condition enum and lists prohibited
		/// actions by string.
		/// </summary>
		[System.Serializable]
		public class GameEventEditorLoosenAction : PropertyBase
		{
				public int ActionType;
				public GameRuningStateType GameRuningState;
				public FinishConditionType FinishCondition;
				public string[] ProhibitAction;

				public GameEventEditorLoosenAction ()
				{
				}
				/// <summary>
				/// Needs a db_LoosenAction; the as-cast gives null for any other type.
				/// </summary>
				public void FillByDb (db_base data)
				{
						var _data = data as db_LoosenAction;
						ActionType = _data.ActionType;
						GameRuningState = _data.GameRuningState;
						FinishCondition = _data.FinishCondition;
						ProhibitAction = _data.ProhibitAction;
				}
				/// <summary>
				/// Two enum ints follow the type code, then ProhibitAction as a count and strings;
				/// the array must be non-null.
				/// </summary>
				public override void Serialize (MemoryStream stream)
				{
						RecordHelper.WriteInt (stream, ActionType);
						RecordHelper.WriteInt (stream, (int)GameRuningState);
						RecordHelper.WriteInt (stream, (int)FinishCondition);
						RecordHelper.WriteShort (stream, (short)ProhibitAction.Length);
						foreach (var ii in ProhibitAction) {
								RecordHelper.WriteString (stream, ii);
						}
				}

				/// <summary>
				/// Reads both enums and rebuilds ProhibitAction from its stored count; an empty
				/// list comes back as a zero-length array.
				/// </summary>
				public override void DeSerialize (MemoryStream stream)
				{
						ActionType = RecordHelper.ReadInt (stream);
						GameRuningState = (GameRuningStateType)RecordHelper.ReadInt (stream);
						FinishCondition = (FinishConditionType)RecordHelper.ReadInt (stream);
						var  Lenght_ProhibitAction = RecordHelper.ReadShort (stream);
						ProhibitAction = new string[Lenght_ProhibitAction];
						for (var ii = 0; ii < Lenght_ProhibitAction; ii++) {
								ProhibitAction [ii] = RecordHelper.ReadString (stream);
						}
				}
		}

		/// <summary>
		/// Step that places NPC troops: their state and name, a count, a float position array, a
		/// placement speed and an AtOnceNext flag.
		/// </summary>
		[System.Serializable]
		public class GameEventEditorNPCAction : PropertyBase
		{
				public int ActionType;
				public TroopsStateType TroopsState;
				public TroopName NPCTroopName;
				public int TroopsNumber;
				public float[] TroopsPutPostion;
				public int TroopsPutVelocity;
				public bool AtOnceNext;

				public GameEventEditorNPCAction ()
				{
				}
				/// <summary>
				/// Needs a db_NPCAction; the position array comes straight from the row.
				/// </summary>
				public void FillByDb (db_base data)
				{
						var _data = data as db_NPCAction;
						ActionType = _data.ActionType;
						TroopsState = _data.TroopsState;
						NPCTroopName = _data.NPCTroopName;
						TroopsNumber = _data.TroopsNumber;
						TroopsPutPostion = _data.TroopsPutPostion;
						TroopsPutVelocity = _data.TroopsPutVelocity;
						AtOnceNext = _data.AtOnceNext;
				}
				/// <summary>
				/// TroopsPutPostion is written as a short count and its floats between TroopsNumber
				/// and TroopsPutVelocity, so any length is kept exactly.
				/// </summary>
				public override void Serialize (MemoryStream stream)
				{
						RecordHelper.WriteInt (stream, ActionType);
						RecordHelper.WriteInt (stream, (int)TroopsState);
						RecordHelper.WriteInt (stream, (int)NPCTroopName);
						RecordHelper.WriteInt (stream, TroopsNumber);
						RecordHelper.WriteShort (stream, (short)TroopsPutPostion.Length);
						foreach (var ii in TroopsPutPostion) {
								RecordHelper.WriteFloat (stream, ii);
						}
						RecordHelper.WriteInt (stream, TroopsPutVelocity);
						RecordHelper.WriteBool (stream, AtOnceNext);
				}

				/// <summary>
				/// Reads back in write order, rebuilding the position array from its count before
				/// the last int and the bool.
				/// </summary>
				public override void DeSerialize (MemoryStream stream)
				{
						ActionType = RecordHelper.ReadInt (stream);
						TroopsState = (TroopsStateType)RecordHelper.ReadInt (stream);
						NPCTroopName = (TroopName)RecordHelper.ReadInt (stream);
						TroopsNumber = RecordHelper.ReadInt (stream);
						var  Lenght_TroopsPutPostion = RecordHelper.ReadShort (stream);
						TroopsPutPostion = new float[Lenght_TroopsPutPostion];
						for (var ii = 0; ii < Lenght_TroopsPutPostion; ii++) {
								TroopsPutPostion [ii] = RecordHelper.ReadFloat (stream);
						}
						TroopsPutVelocity = RecordHelper.ReadInt (stream);
						AtOnceNext = RecordHelper.ReadBool (stream);							
				}
		}

		/// <summary>
		/// Guided-operation step: tip button and arrow settings, an optional camera target and
		/// scale, a tip position, a completion condition with a count, a building position and a
		/// delay.
		/// </summary>
		[System.Serializable]
		public class GameEventEditorOperationAction : PropertyBase
		{
				public int ActionType;
				public GameRuningStateType GameRuningState;
				public TipButtonType TipButton;
				public ArrowType TipArrowType;
				public AnchorPoint TipArrowPostion;
				public bool IsContainCamera;
				public float[] CameraLookPostion;
				public float CameraSale;
				public float[] TipPostion;
				public CompleteConditionsType CompleteConditions;
				public int ConditionsNumber;
				public float[] BuildingCreatPos;
				public float DelayTimeNumber;

				public GameEventEditorOperationAction ()
				{
				}
				/// <summary>
				/// Needs a db_OperationAction; all three float arrays are assigned straight from
				/// the row.
				/// </summary>
				public void FillByDb (db_base data)
				{
						var _data = data as db_OperationAction;
						ActionType = _data.ActionType;
						GameRuningState = _data.GameRuningState;
						TipButton = _data.TipButton;
						TipArrowType = _data.TipArrowType;
						TipArrowPostion = _data.TipArrowPostion;
						IsContainCamera = _data.IsContainCamera;
						CameraLookPostion = _data.CameraLookPostion;
						CameraSale = _data.CameraSale;
						TipPostion = _data.TipPostion;
						CompleteConditions = _data.CompleteConditions;
						ConditionsNumber = _data.ConditionsNumber;
						BuildingCreatPos = _data.BuildingCreatPos;
						DelayTimeNumber = _data.DelayTimeNumber;
				}
				/// <summary>
				/// Three float arrays are each written as a count plus values, between scalar
				/// fields; each must be non-null because its Length is read.
				/// </summary>
				public override void Serialize (MemoryStream stream)
				{
						RecordHelper.WriteInt (stream, ActionType);
						RecordHelper.WriteInt (stream, (int)GameRuningState);
						RecordHelper.WriteInt (stream, (int)TipButton);
						RecordHelper.WriteInt (stream, (int)TipArrowType);
						RecordHelper.WriteInt (stream, (int)TipArrowPostion);
						RecordHelper.WriteBool (stream, IsContainCamera);
						RecordHelper.WriteShort (stream, (short)CameraLookPostion.Length);
						foreach (var ii in CameraLookPostion) {
								RecordHelper.WriteFloat (stream, ii);
						}
						RecordHelper.WriteFloat (stream, CameraSale);
						RecordHelper.WriteShort (stream, (short)TipPostion.Length);
						foreach (var iii in TipPostion) {
								RecordHelper.WriteFloat (stream, iii);
						}
						RecordHelper.WriteInt (stream, (int)CompleteConditions);
						RecordHelper.WriteInt (stream, ConditionsNumber);
						RecordHelper.WriteShort (stream, (short)BuildingCreatPos.Length);
						foreach (var iv in BuildingCreatPos) {
								RecordHelper.WriteFloat (stream, iv);
						}
						RecordHelper.WriteFloat (stream, DelayTimeNumber);
				}

				/// <summary>
				/// Reads in the same order: enums and the camera flag, camera position, scale, tip
				/// position, condition and count, building position, then the delay.
				/// </summary>
				public override void DeSerialize (MemoryStream stream)
				{
						ActionType = RecordHelper.ReadInt (stream);
						GameRuningState = (GameRuningStateType)RecordHelper.ReadInt (stream);
						TipButton = (TipButtonType)RecordHelper.ReadInt (stream);
						TipArrowType = (ArrowType)RecordHelper.ReadInt (stream);
						TipArrowPostion = (AnchorPoint)RecordHelper.ReadInt (stream);
						IsContainCamera = RecordHelper.ReadBool (stream);
						var  Lenght_CameraLookPostion = RecordHelper.ReadShort (stream);
						CameraLookPostion = new float[Lenght_CameraLookPostion];
						for (var ii = 0; ii < Lenght_CameraLookPostion; ii++) {
								CameraLookPostion [ii] = RecordHelper.ReadFloat (stream);
						}
						CameraSale = RecordHelper.ReadFloat (stream);							
						var  Lenght_TipPostion = RecordHelper.ReadShort (stream);
						TipPostion = new float[Lenght_TipPostion];
						for (var ii = 0; ii < Lenght_TipPostion; ii++) {
								TipPostion [ii] = RecordHelper.ReadFloat (stream);
						}
						CompleteConditions = (CompleteConditionsType)RecordHelper.ReadInt (stream);
						ConditionsNumber = RecordHelper.ReadInt (stream);							
						var  Lenght_BuildingCreatPos = RecordHelper.ReadShort (stream);
						BuildingCreatPos = new float[Lenght_BuildingCreatPos];
						for (var ii = 0; ii < Lenght_BuildingCreatPos; ii++) {
								BuildingCreatPos [ii] = RecordHelper.ReadFloat (stream);
						}
						DelayTimeNumber = RecordHelper.ReadFloat (stream);
				}
		}

		/// <summary>
		/// Reward step with a RewardType, the EquipName of the rewarded item and an amount.
		/// </summary>
		[System.Serializable]
		public class GameEventEditorRewardsAction : PropertyBase
		{
				public int ActionType;
				public RewardType RewardActionType;
				public EquipName EquipmentName;
				public int RewardNumber;

				public GameEventEditorRewardsAction ()
				{
				}
				/// <summary>
				/// Needs a db_RewardsAction; any other type makes the as-cast yield null.
				/// </summary>
				public void FillByDb (db_base data)
				{
						var _data = data as db_RewardsAction;
						ActionType = _data.ActionType;
						RewardActionType = _data.RewardActionType;
						EquipmentName = _data.EquipmentName;
						RewardNumber = _data.RewardNumber;
				}
				/// <summary>
				/// Four ints, with both enums written as their int values.
				/// </summary>
				public override void Serialize (MemoryStream stream)
				{
						RecordHelper.WriteInt (stream, ActionType);
						RecordHelper.WriteInt (stream, (int)RewardActionType);
						RecordHelper.WriteInt (stream, (int)EquipmentName);
						RecordHelper.WriteInt (stream, RewardNumber);
				}

				/// <summary>
				/// Reads the four ints back in the same order and casts two of them to their enums.
				/// </summary>
				public override void DeSerialize (MemoryStream stream)
				{
						ActionType = RecordHelper.ReadInt (stream);
						RewardActionType = (RewardType)RecordHelper.ReadInt (stream);
						EquipmentName = (EquipName)RecordHelper.ReadInt (stream);
						RewardNumber = RecordHelper.ReadInt (stream);							
				}
		}
}
