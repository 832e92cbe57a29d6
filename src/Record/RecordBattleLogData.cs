/*
 * Holds one battle log entry as a record that tracks which fields changed and can be written to
 * and read from a binary form. Each scalar setter raises its slot in IsFieldChanged, and the
 * shared isChanged flag, only when the new value differs. The three public RecordIntValue lists
 * must instead be flagged by hand through their Set...ListChanged methods after being edited.
 * Write emits a total length and then one tag-length-value entry per field, and Read walks those
 * entries back, skipping any id it does not handle by its declared length. GetLocalRmsDatLen must
 * stay in step with Write, since its result is the leading total that tells Read where to stop.
 */
using Message;
using System;
using System.Collections.Generic;
using System.IO;

namespace Record
{
	/// <summary>
	/// The slot numbers in IsFieldChanged, the tags written by Write and the FieldId enum values
	/// all use the same numbering, with 0 reserved for version.
	/// </summary>
	public class RecordBattleLogData : RecordBase
	{
		/// <summary>
		/// Written as field 0, but no setter flags it and Read skips it, so a deserialized record
		/// keeps the value set by the constructor.
		/// </summary>
		public short version;
		private long playerId;
		private short battleId;
		private byte bVictory;
		private short fame_atk_win;
		private short fame_atk_lose;
		/// <summary>
		/// These lists have no setter, so adding, removing or editing items does not mark the
		/// record changed. Call the matching Set...ListChanged method afterwards.
		/// </summary>
		public List<RecordIntValue> dropedTroopTypeList = new List<RecordIntValue>();
		public List<RecordIntValue> dropedTroopNumList = new List<RecordIntValue>();
		private byte dropedHeroType;
		private int dropedHeroLv;
		private int dropedHeroExp;
		private int dropedHeroLife;
		private long skillCollDownTimer0;
		private long skillCollDownTimer1;
		private int skillCount0;
		private int skillCount1;
		private long lastBattleDefenderId;
		/// <summary>
		/// Flagged through SetDropedTroopLvListChanged, which uses slot 17 rather than a slot next
		/// to the other two lists.
		/// </summary>
		public List<RecordIntValue> dropedTroopLvList = new List<RecordIntValue>();
		private int damageExtent;
		private byte starNum;
		private int gold;
		private int energy;
		/// <summary>
		/// One slot per FieldId value below fieldCount (22). Index 0 stays false because no member
		/// here sets it.
		/// </summary>
		public bool[] IsFieldChanged = new bool[22];

		public RecordBattleLogData()
		{
			this.version = 1;
			// Construction ends with every flag cleared, so a new record reports no changes until
			// a setter sees a differing value.
			this.SetFieldNotChanged();
		}

		public long PlayerId
		{
			get
			{
				return this.playerId;
			}
			set
			{
				// Assigning the current value leaves both flags untouched, but the value is stored
				// either way. Every setter below follows this pattern with its own slot.
				if (this.playerId != value)
				{
					this.IsFieldChanged[1] = true;
					this.isChanged = true;
				}
				this.playerId = value;
			}
		}

		public short BattleId
		{
			get
			{
				return this.battleId;
			}
			set
			{
				if (this.battleId != value)
				{
					this.IsFieldChanged[2] = true;
					this.isChanged = true;
				}
				this.battleId = value;
			}
		}

		public byte BVictory
		{
			get
			{
				return this.bVictory;
			}
			set
			{
				if (this.bVictory != value)
				{
					this.IsFieldChanged[3] = true;
					this.isChanged = true;
				}
				this.bVictory = value;
			}
		}

		public short Fame_atk_win
		{
			get
			{
				return this.fame_atk_win;
			}
			set
			{
				if (this.fame_atk_win != value)
				{
					this.IsFieldChanged[4] = true;
					this.isChanged = true;
				}
				this.fame_atk_win = value;
			}
		}

		public short Fame_atk_lose
		{
			get
			{
				return this.fame_atk_lose;
			}
			set
			{
				if (this.fame_atk_lose != value)
				{
					this.IsFieldChanged[5] = true;
					this.isChanged = true;
				}
				this.fame_atk_lose = value;
			}
		}

		/// <summary>
		/// Edits made directly to dropedTroopTypeList are not detected. This method is the only way
		/// to flag slot 6, and slots 7 and 17 work the same way for the other two lists.
		/// </summary>
		public void SetDropedTroopTypeListChanged()
		{
			this.IsFieldChanged[6] = true;
			this.isChanged = true;
		}

		public void SetDropedTroopNumListChanged()
		{
			this.IsFieldChanged[7] = true;
			this.isChanged = true;
		}

		public byte DropedHeroType
		{
			get
			{
				return this.dropedHeroType;
			}
			set
			{
				if (this.dropedHeroType != value)
				{
					this.IsFieldChanged[8] = true;
					this.isChanged = true;
				}
				this.dropedHeroType = value;
			}
		}

		public int DropedHeroLv
		{
			get
			{
				return this.dropedHeroLv;
			}
			set
			{
				if (this.dropedHeroLv != value)
				{
					this.IsFieldChanged[9] = true;
					this.isChanged = true;
				}
				this.dropedHeroLv = value;
			}
		}

		public int DropedHeroExp
		{
			get
			{
				return this.dropedHeroExp;
			}
			set
			{
				if (this.dropedHeroExp != value)
				{
					this.IsFieldChanged[10] = true;
					this.isChanged = true;
				}
				this.dropedHeroExp = value;
			}
		}

		public int DropedHeroLife
		{
			get
			{
				return this.dropedHeroLife;
			}
			set
			{
				if (this.dropedHeroLife != value)
				{
					this.IsFieldChanged[11] = true;
					this.isChanged = true;
				}
				this.dropedHeroLife = value;
			}
		}

		public long SkillCollDownTimer0
		{
			get
			{
				return this.skillCollDownTimer0;
			}
			set
			{
				if (this.skillCollDownTimer0 != value)
				{
					this.IsFieldChanged[12] = true;
					this.isChanged = true;
				}
				this.skillCollDownTimer0 = value;
			}
		}

		public long SkillCollDownTimer1
		{
			get
			{
				return this.skillCollDownTimer1;
			}
			set
			{
				if (this.skillCollDownTimer1 != value)
				{
					this.IsFieldChanged[13] = true;
					this.isChanged = true;
				}
				this.skillCollDownTimer1 = value;
			}
		}

		public int SkillCount0
		{
			get
			{
				return this.skillCount0;
			}
			set
			{
				if (this.skillCount0 != value)
				{
					this.IsFieldChanged[14] = true;
					this.isChanged = true;
				}
				this.skillCount0 = value;
			}
		}

		public int SkillCount1
		{
			get
			{
				return this.skillCount1;
			}
			set
			{
				if (this.skillCount1 != value)
				{
					this.IsFieldChanged[15] = true;
					this.isChanged = true;
				}
				this.skillCount1 = value;
			}
		}

		public long LastBattleDefenderId
		{
			get
			{
				return this.lastBattleDefenderId;
			}
			set
			{
				if (this.lastBattleDefenderId != value)
				{
					this.IsFieldChanged[16] = true;
					this.isChanged = true;
				}
				this.lastBattleDefenderId = value;
			}
		}

		public void SetDropedTroopLvListChanged()
		{
			this.IsFieldChanged[17] = true;
			this.isChanged = true;
		}

		public int DamageExtent
		{
			get
			{
				return this.damageExtent;
			}
			set
			{
				if (this.damageExtent != value)
				{
					this.IsFieldChanged[18] = true;
					this.isChanged = true;
				}
				this.damageExtent = value;
			}
		}

		public byte StarNum
		{
			get
			{
				return this.starNum;
			}
			set
			{
				if (this.starNum != value)
				{
					this.IsFieldChanged[19] = true;
					this.isChanged = true;
				}
				this.starNum = value;
			}
		}

		public int Gold
		{
			get
			{
				return this.gold;
			}
			set
			{
				if (this.gold != value)
				{
					this.IsFieldChanged[20] = true;
					this.isChanged = true;
				}
				this.gold = value;
			}
		}

		public int Energy
		{
			get
			{
				return this.energy;
			}
			set
			{
				if (this.energy != value)
				{
					this.IsFieldChanged[21] = true;
					this.isChanged = true;
				}
				this.energy = value;
			}
		}

		/// <summary>
		/// Resets this record's flags and changedType, then the flags of every element in the three
		/// lists, so an element that was edited in place also reads as unchanged afterwards.
		/// </summary>
		public override void SetFieldNotChanged()
		{
			for (int i = 0; i < this.IsFieldChanged.Length; i++)
			{
				this.IsFieldChanged[i] = false;
			}
			this.isChanged = false;
			this.changedType = MsgDataChangedType.unknown;
			foreach (RecordIntValue typeValue in this.dropedTroopTypeList)
			{
				typeValue.SetFieldNotChanged();
			}
			foreach (RecordIntValue numValue in this.dropedTroopNumList)
			{
				numValue.SetFieldNotChanged();
			}
			foreach (RecordIntValue lvValue in this.dropedTroopLvList)
			{
				lvValue.SetFieldNotChanged();
			}
		}

		public override RecordType recordType
		{
			get
			{
				return RecordType.RecordBattleLogData;
			}
		}

		/// <summary>
		/// Serialize and DeSerialize only forward to Write and Read. Overriding them lets a
		/// subclass wrap the same byte layout.
		/// </summary>
		public virtual void Serialize(MemoryStream stream)
		{
			this.Write(stream);
		}

		public virtual void DeSerialize(MemoryStream stream)
		{
			this.Read(stream);
		}

		/// <summary>
		/// Writes the total from GetLocalRmsDatLen, then, for each field id 0 through 21 in
		/// ascending order, a one-byte id, an int payload length and the payload. The declared
		/// lengths for scalars are fixed to match their types, for example 8 for the long playerId
		/// and 1 for the byte bVictory.
		/// </summary>
		public void Write(MemoryStream stream)
		{
			RecordHelper.WriteInt(stream, this.GetLocalRmsDatLen());
			RecordHelper.WriteByte(stream, 0);
			RecordHelper.WriteInt(stream, 2);
			RecordHelper.WriteShort(stream, this.version);
			// Reused for each of the three list fields, and reset to 4 before each one.
			int fieldLength = 0;
			RecordHelper.WriteByte(stream, 1);
			RecordHelper.WriteInt(stream, 8);
			RecordHelper.WriteInt64(stream, this.playerId);
			RecordHelper.WriteByte(stream, 2);
			RecordHelper.WriteInt(stream, 2);
			RecordHelper.WriteInt16(stream, this.battleId);
			RecordHelper.WriteByte(stream, 3);
			RecordHelper.WriteInt(stream, 1);
			RecordHelper.WriteByte(stream, this.bVictory);
			RecordHelper.WriteByte(stream, 4);
			RecordHelper.WriteInt(stream, 2);
			RecordHelper.WriteInt16(stream, this.fame_atk_win);
			RecordHelper.WriteByte(stream, 5);
			RecordHelper.WriteInt(stream, 2);
			RecordHelper.WriteInt16(stream, this.fame_atk_lose);
			RecordHelper.WriteByte(stream, 6);
			// A list payload is its int count followed by the elements. For example, two elements
			// each reporting 10 bytes give a declared length of 4 + 10 + 10 = 24, and an empty
			// list gives 4.
			fieldLength = 4;
			for (int i = 0; i < this.dropedTroopTypeList.Count; i++)
			{
				fieldLength += this.dropedTroopTypeList[i].GetLocalRmsDatLen();
			}
			RecordHelper.WriteInt(stream, fieldLength);
			// The count comes before the elements so that Read knows how many RecordIntValue.Read
			// calls to make.
			RecordHelper.WriteInt(stream, this.dropedTroopTypeList.Count);
			for (int j = 0; j < this.dropedTroopTypeList.Count; j++)
			{
				RecordIntValue typeValue = this.dropedTroopTypeList[j];
				typeValue.Write(stream);
			}
			RecordHelper.WriteByte(stream, 7);
			fieldLength = 4;
			for (int k = 0; k < this.dropedTroopNumList.Count; k++)
			{
				fieldLength += this.dropedTroopNumList[k].GetLocalRmsDatLen();
			}
			RecordHelper.WriteInt(stream, fieldLength);
			RecordHelper.WriteInt(stream, this.dropedTroopNumList.Count);
			for (int l = 0; l < this.dropedTroopNumList.Count; l++)
			{
				RecordIntValue numValue = this.dropedTroopNumList[l];
				numValue.Write(stream);
			}
			RecordHelper.WriteByte(stream, 8);
			RecordHelper.WriteInt(stream, 1);
			RecordHelper.WriteByte(stream, this.dropedHeroType);
			RecordHelper.WriteByte(stream, 9);
			RecordHelper.WriteInt(stream, 4);
			RecordHelper.WriteInt32(stream, this.dropedHeroLv);
			RecordHelper.WriteByte(stream, 10);
			RecordHelper.WriteInt(stream, 4);
			RecordHelper.WriteInt32(stream, this.dropedHeroExp);
			RecordHelper.WriteByte(stream, 11);
			RecordHelper.WriteInt(stream, 4);
			RecordHelper.WriteInt32(stream, this.dropedHeroLife);
			RecordHelper.WriteByte(stream, 12);
			RecordHelper.WriteInt(stream, 8);
			RecordHelper.WriteInt64(stream, this.skillCollDownTimer0);
			RecordHelper.WriteByte(stream, 13);
			RecordHelper.WriteInt(stream, 8);
			RecordHelper.WriteInt64(stream, this.skillCollDownTimer1);
			RecordHelper.WriteByte(stream, 14);
			RecordHelper.WriteInt(stream, 4);
			RecordHelper.WriteInt32(stream, this.skillCount0);
			RecordHelper.WriteByte(stream, 15);
			RecordHelper.WriteInt(stream, 4);
			RecordHelper.WriteInt32(stream, this.skillCount1);
			RecordHelper.WriteByte(stream, 16);
			RecordHelper.WriteInt(stream, 8);
			RecordHelper.WriteInt64(stream, this.lastBattleDefenderId);
			RecordHelper.WriteByte(stream, 17);
			fieldLength = 4;
			for (int m = 0; m < this.dropedTroopLvList.Count; m++)
			{
				fieldLength += this.dropedTroopLvList[m].GetLocalRmsDatLen();
			}
			RecordHelper.WriteInt(stream, fieldLength);
			RecordHelper.WriteInt(stream, this.dropedTroopLvList.Count);
			for (int n = 0; n < this.dropedTroopLvList.Count; n++)
			{
				RecordIntValue lvValue = this.dropedTroopLvList[n];
				lvValue.Write(stream);
			}
			RecordHelper.WriteByte(stream, 18);
			RecordHelper.WriteInt(stream, 4);
			RecordHelper.WriteInt32(stream, this.damageExtent);
			RecordHelper.WriteByte(stream, 19);
			RecordHelper.WriteInt(stream, 1);
			RecordHelper.WriteByte(stream, this.starNum);
			RecordHelper.WriteByte(stream, 20);
			RecordHelper.WriteInt(stream, 4);
			RecordHelper.WriteInt32(stream, this.gold);
			RecordHelper.WriteByte(stream, 21);
			RecordHelper.WriteInt(stream, 4);
			RecordHelper.WriteInt32(stream, this.energy);
		}

		/// <summary>
		/// Reads tag-length-value entries until i, the number of bytes consumed after the total,
		/// reaches that total. Fields are assigned directly rather than through the properties, so
		/// reading raises no change flags. Each known id reads exactly the payload its type
		/// implies, and that must equal the declared length, or i drifts away from the real stream
		/// position.
		/// </summary>
		public void Read(MemoryStream stream)
		{
			int totalLength = RecordHelper.ReadInt(stream);
			int i = 0;
			while (i < totalLength)
			{
				int fieldId = (int)RecordHelper.ReadByte(stream);
				// i counts the 1-byte tag here and the 4-byte length below. The payload size is
				// added after the switch.
				i++;
				int fieldLength = RecordHelper.ReadInt(stream);
				i += 4;
				int count = 0;
				switch (fieldId)
				{
				case 1:
					this.playerId = RecordHelper.ReadInt64(stream);
					break;
				case 2:
					this.battleId = RecordHelper.ReadInt16(stream);
					break;
				case 3:
					this.bVictory = RecordHelper.ReadByte(stream);
					break;
				case 4:
					this.fame_atk_win = RecordHelper.ReadInt16(stream);
					break;
				case 5:
					this.fame_atk_lose = RecordHelper.ReadInt16(stream);
					break;
				case 6:
					// Clearing first means a read replaces the list rather than appending to
					// entries it already holds.
					this.dropedTroopTypeList.Clear();
					count = RecordHelper.ReadInt(stream);
					for (int j = 0; j < count; j++)
					{
						RecordIntValue typeValue = new RecordIntValue();
						typeValue.Read(stream);
						this.dropedTroopTypeList.Add(typeValue);
					}
					break;
				case 7:
					this.dropedTroopNumList.Clear();
					count = RecordHelper.ReadInt(stream);
					for (int k = 0; k < count; k++)
					{
						RecordIntValue numValue = new RecordIntValue();
						numValue.Read(stream);
						this.dropedTroopNumList.Add(numValue);
					}
					break;
				case 8:
					this.dropedHeroType = RecordHelper.ReadByte(stream);
					break;
				case 9:
					this.dropedHeroLv = RecordHelper.ReadInt32(stream);
					break;
				case 10:
					this.dropedHeroExp = RecordHelper.ReadInt32(stream);
					break;
				case 11:
					this.dropedHeroLife = RecordHelper.ReadInt32(stream);
					break;
				case 12:
					this.skillCollDownTimer0 = RecordHelper.ReadInt64(stream);
					break;
				case 13:
					this.skillCollDownTimer1 = RecordHelper.ReadInt64(stream);
					break;
				case 14:
					this.skillCount0 = RecordHelper.ReadInt32(stream);
					break;
				case 15:
					this.skillCount1 = RecordHelper.ReadInt32(stream);
					break;
				case 16:
					this.lastBattleDefenderId = RecordHelper.ReadInt64(stream);
					break;
				case 17:
					this.dropedTroopLvList.Clear();
					count = RecordHelper.ReadInt(stream);
					for (int l = 0; l < count; l++)
					{
						RecordIntValue lvValue = new RecordIntValue();
						lvValue.Read(stream);
						this.dropedTroopLvList.Add(lvValue);
					}
					break;
				case 18:
					this.damageExtent = RecordHelper.ReadInt32(stream);
					break;
				case 19:
					this.starNum = RecordHelper.ReadByte(stream);
					break;
				case 20:
					this.gold = RecordHelper.ReadInt32(stream);
					break;
				case 21:
					this.energy = RecordHelper.ReadInt32(stream);
					break;
				// Ids without a case, including 0 for version, are consumed byte by byte using the
				// declared length. This lets a layout that carries extra fields still be read.
				default:
					for (int m = 0; m < fieldLength; m++)
					{
						RecordHelper.ReadByte(stream);
					}
					break;
				}
				i += fieldLength;
			}
		}

		/// <summary>
		/// The constant 197 covers every fixed part: 22 headers of 5 bytes (110) plus 87 bytes of
		/// scalar payloads and the three list counts. It excludes the leading total itself, which
		/// matches Read, since Read does not count that int. Each list element then adds its own
		/// length.
		/// </summary>
		public int GetLocalRmsDatLen()
		{
			int length = 197;
			foreach (RecordIntValue typeValue in this.dropedTroopTypeList)
			{
				length += typeValue.GetLocalRmsDatLen();
			}
			foreach (RecordIntValue numValue in this.dropedTroopNumList)
			{
				length += numValue.GetLocalRmsDatLen();
			}
			foreach (RecordIntValue lvValue in this.dropedTroopLvList)
			{
				length += lvValue.GetLocalRmsDatLen();
			}
			return length;
		}

		/// <summary>
		/// The member values equal the slot indices and wire tags used above, and fieldCount equals
		/// the length of IsFieldChanged. A new field therefore needs an entry here, a slot, a tag
		/// in both Write and Read, and its size in GetLocalRmsDatLen.
		/// </summary>
		public enum FieldId
		{
			version,
			playerId,
			battleId,
			bVictory,
			fame_atk_win,
			fame_atk_lose,
			dropedTroopTypeList,
			dropedTroopNumList,
			dropedHeroType,
			dropedHeroLv,
			dropedHeroExp,
			dropedHeroLife,
			skillCollDownTimer0,
			skillCollDownTimer1,
			skillCount0,
			skillCount1,
			lastBattleDefenderId,
			dropedTroopLvList,
			damageExtent,
			starNum,
			gold,
			energy,
			fieldCount
		}
	}
}
