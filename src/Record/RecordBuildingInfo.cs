/*
 * Holds one building's state as a record with per-field change flags, a cached macro copy and a
 * tag-length-value binary form. Setters flag a slot and isChanged only on a real change, and the
 * two float positions are compared within float.Epsilon. GetMacro and RefeshFromMacro copy state
 * to and from a RecordBuildingInfoMacro. Write and Read move the state through a stream that
 * carries uid ahead of the field entries.
 */
using Message;
using System.IO;

namespace Record
{
	public class RecordBuildingInfo : RecordBase
	{
		public short version;
		private byte buildingType;
		private short level;
		private float position_x;
		private float position_z;
		private int hp;
		private long upgradeNowTime;
		private long upgradeStartTime;
		private long upgradeEndTime;
		/// <summary>
		/// Null until the first GetMacro call, then reused by every later call.
		/// </summary>
		private RecordBuildingInfoMacro _myMacro;
		public bool[] IsFieldChanged = new bool[9];

		public RecordBuildingInfo()
		{
			this.version = 1;
			this.SetFieldNotChanged();
			// Calls MapChangesetCollection.Instance() during construction, so that singleton and
			// its encoder must be usable before any building record is created. The encoder's
			// building handler is stored in the base class's onSendChangedMessage.
			base.onSendChangedMessage = new RecordBase.OnSendChangedMessage(MapChangesetCollection.Instance().encoder.OnSendChangedMessage_RecordBuildingInfo);
		}

		public byte BuildingType
		{
			get
			{
				return this.buildingType;
			}
			set
			{
				if (this.buildingType != value)
				{
					this.IsFieldChanged[1] = true;
					this.isChanged = true;
				}
				this.buildingType = value;
			}
		}

		public short Level
		{
			get
			{
				return this.level;
			}
			set
			{
				if (this.level != value)
				{
					this.IsFieldChanged[2] = true;
					this.isChanged = true;
				}
				this.level = value;
			}
		}

		public float Position_x
		{
			get
			{
				return this.position_x;
			}
			set
			{
				// The offset equals float.Epsilon, which makes this almost exact equality. For
				// example, setting 3.5 over 3.5 leaves the flags alone and any other value flags
				// slot 3. A NaN on either side always flags, because every comparison with NaN is
				// false.
				if (!(this.position_x >= value - 1.401298E-45f) || !(this.position_x <= value + 1.401298E-45f))
				{
					this.IsFieldChanged[3] = true;
					this.isChanged = true;
				}
				this.position_x = value;
			}
		}

		public float Position_z
		{
			get
			{
				return this.position_z;
			}
			set
			{
				if (!(this.position_z >= value - 1.401298E-45f) || !(this.position_z <= value + 1.401298E-45f))
				{
					this.IsFieldChanged[4] = true;
					this.isChanged = true;
				}
				this.position_z = value;
			}
		}

		public int Hp
		{
			get
			{
				return this.hp;
			}
			set
			{
				if (this.hp != value)
				{
					this.IsFieldChanged[5] = true;
					this.isChanged = true;
				}
				this.hp = value;
			}
		}

		public long UpgradeNowTime
		{
			get
			{
				return this.upgradeNowTime;
			}
			set
			{
				if (this.upgradeNowTime != value)
				{
					this.IsFieldChanged[6] = true;
					this.isChanged = true;
				}
				this.upgradeNowTime = value;
			}
		}

		public long UpgradeStartTime
		{
			get
			{
				return this.upgradeStartTime;
			}
			set
			{
				if (this.upgradeStartTime != value)
				{
					this.IsFieldChanged[7] = true;
					this.isChanged = true;
				}
				this.upgradeStartTime = value;
			}
		}

		public long UpgradeEndTime
		{
			get
			{
				return this.upgradeEndTime;
			}
			set
			{
				if (this.upgradeEndTime != value)
				{
					this.IsFieldChanged[8] = true;
					this.isChanged = true;
				}
				this.upgradeEndTime = value;
			}
		}

		public override void SetFieldNotChanged()
		{
			for (int i = 0; i < this.IsFieldChanged.Length; i++)
			{
				this.IsFieldChanged[i] = false;
			}
			this.isChanged = false;
			this.changedType = MsgDataChangedType.unknown;
		}

		/// <summary>
		/// Builds the macro once and then overwrites that same instance on each call, so all
		/// callers share one object that later calls change. upgradeNowTime is never copied, and
		/// uid is set only when the macro is first built.
		/// </summary>
		public override AbstractMacro GetMacro()
		{
			if (this._myMacro == null)
			{
				this._myMacro = new RecordBuildingInfoMacro(this.uid, this.buildingType, this.level, this.position_x, this.position_z, this.hp, this.upgradeStartTime, this.upgradeEndTime);
			}
			else
			{
				this._myMacro.BuildingType = this.buildingType;
				this._myMacro.Level = this.level;
				this._myMacro.Position_x = this.position_x;
				this._myMacro.Position_z = this.position_z;
				this._myMacro.Hp = this.hp;
				this._myMacro.UpgradeStartTime = this.upgradeStartTime;
				this._myMacro.UpgradeEndTime = this.upgradeEndTime;
			}
			return this._myMacro;
		}

		/// <summary>
		/// Clears all flags first and then assigns fields directly, so the record reads as
		/// unchanged after a refresh. upgradeNowTime keeps its current value. A macro of another
		/// type throws InvalidCastException, and a null macro throws NullReferenceException.
		/// </summary>
		public void RefeshFromMacro(AbstractMacro macro)
		{
			this.SetFieldNotChanged();
			this.uid = ((RecordBuildingInfoMacro)((object)macro)).Uid;
			this.buildingType = ((RecordBuildingInfoMacro)((object)macro)).BuildingType;
			this.level = ((RecordBuildingInfoMacro)((object)macro)).Level;
			this.position_x = ((RecordBuildingInfoMacro)((object)macro)).Position_x;
			this.position_z = ((RecordBuildingInfoMacro)((object)macro)).Position_z;
			this.hp = ((RecordBuildingInfoMacro)((object)macro)).Hp;
			this.upgradeStartTime = ((RecordBuildingInfoMacro)((object)macro)).UpgradeStartTime;
			this.upgradeEndTime = ((RecordBuildingInfoMacro)((object)macro)).UpgradeEndTime;
		}

		public override RecordType recordType
		{
			get
			{
				return RecordType.RecordBuildingInfo;
			}
		}

		public virtual void Serialize(MemoryStream stream)
		{
			this.Write(stream);
		}

		public virtual void DeSerialize(MemoryStream stream)
		{
			this.Read(stream);
		}

		/// <summary>
		/// Unlike the battle log record, uid is written between the total and the first entry, as a
		/// bare int with no tag.
		/// </summary>
		public void Write(MemoryStream stream)
		{
			RecordHelper.WriteInt(stream, this.GetLocalRmsDatLen());
			RecordHelper.WriteInt(stream, this.uid);
			RecordHelper.WriteByte(stream, 0);
			RecordHelper.WriteInt(stream, 2);
			RecordHelper.WriteShort(stream, this.version);
			RecordHelper.WriteByte(stream, 1);
			RecordHelper.WriteInt(stream, 1);
			RecordHelper.WriteByte(stream, this.buildingType);
			RecordHelper.WriteByte(stream, 2);
			RecordHelper.WriteInt(stream, 2);
			RecordHelper.WriteInt16(stream, this.level);
			RecordHelper.WriteByte(stream, 3);
			RecordHelper.WriteInt(stream, 4);
			RecordHelper.WriteFloat(stream, this.position_x);
			RecordHelper.WriteByte(stream, 4);
			RecordHelper.WriteInt(stream, 4);
			RecordHelper.WriteFloat(stream, this.position_z);
			RecordHelper.WriteByte(stream, 5);
			RecordHelper.WriteInt(stream, 4);
			RecordHelper.WriteInt32(stream, this.hp);
			RecordHelper.WriteByte(stream, 6);
			RecordHelper.WriteInt(stream, 8);
			RecordHelper.WriteInt64(stream, this.upgradeNowTime);
			RecordHelper.WriteByte(stream, 7);
			RecordHelper.WriteInt(stream, 8);
			RecordHelper.WriteInt64(stream, this.upgradeStartTime);
			RecordHelper.WriteByte(stream, 8);
			RecordHelper.WriteInt(stream, 8);
			RecordHelper.WriteInt64(stream, this.upgradeEndTime);
		}

		public void Read(MemoryStream stream)
		{
			int totalLength = RecordHelper.ReadInt(stream);
			this.uid = RecordHelper.ReadInt(stream);
			// offset starts at 4 to count the uid already read, because GetLocalRmsDatLen includes
			// uid in the total. Version (id 0) and unknown ids are skipped by their declared
			// length, and fields are assigned without raising flags.
			int offset = 0;
			offset += 4;
			while (offset < totalLength)
			{
				int fieldId = (int)RecordHelper.ReadByte(stream);
				offset++;
				int fieldLength = RecordHelper.ReadInt(stream);
				offset += 4;
				switch (fieldId)
				{
				case 1:
					this.buildingType = RecordHelper.ReadByte(stream);
					break;
				case 2:
					this.level = RecordHelper.ReadInt16(stream);
					break;
				case 3:
					this.position_x = RecordHelper.ReadFloat(stream);
					break;
				case 4:
					this.position_z = RecordHelper.ReadFloat(stream);
					break;
				case 5:
					this.hp = RecordHelper.ReadInt32(stream);
					break;
				case 6:
					this.upgradeNowTime = RecordHelper.ReadInt64(stream);
					break;
				case 7:
					this.upgradeStartTime = RecordHelper.ReadInt64(stream);
					break;
				case 8:
					this.upgradeEndTime = RecordHelper.ReadInt64(stream);
					break;
				default:
					for (int i = 0; i < fieldLength; i++)
					{
						RecordHelper.ReadByte(stream);
					}
					break;
				}
				offset += fieldLength;
			}
		}

		/// <summary>
		/// Fixed at 90: uid takes 4, nine 5-byte headers take 45, and the payloads take 41 (2 for
		/// version, 1 for type, 2 for level, 4 + 4 for the positions, 4 for hp and three 8-byte
		/// times).
		/// </summary>
		public int GetLocalRmsDatLen()
		{
			int length = 90;
			return length;
		}

		/// <summary>
		/// The values match the IsFieldChanged slots and the wire tags. fieldCount is 9, the length
		/// of the array.
		/// </summary>
		public enum FieldId
		{
			version,
			buildingType,
			level,
			position_x,
			position_z,
			hp,
			upgradeNowTime,
			upgradeStartTime,
			upgradeEndTime,
			fieldCount
		}
	}
}
