/*
 * Holds a hero's stats as a record with per-field change flags and a cached macro copy. Each
 * setter flags its own slot in IsFieldChanged, and the shared isChanged, only when the new value
 * differs, and the three float stats are compared within float.Epsilon. GetMacro pushes all
 * sixteen stats into one reused RecordHeroInfoMacro, and RefeshFromMacro pulls them back while
 * clearing every flag. Construction clears the flags and hooks the record to the encoder's hero
 * handler.
 */
using Message;

namespace Record
{
	public class RecordHeroInfo : RecordBase
	{
		public short version;
		private int life;
		private int heroTitle;
		private int dps;
		private float damagePerAttack;
		private float attackPerSecond;
		private int currentExp;
		private int speed;
		private int level;
		private long startCureTime;
		private long skillCollDownTimer0;
		private long skillCollDownTimer1;
		private float hpWithoutBuff;
		private int heroName;
		private int equipmentIndex;
		private int skillCount0;
		private int skillCount1;
		/// <summary>
		/// Null until GetMacro first runs, then kept and reused for the life of the record.
		/// </summary>
		private RecordHeroInfoMacro _myMacro;
		/// <summary>
		/// Slots 1 to 16 belong to the properties in FieldId order. Slot 0 (version) is never set.
		/// </summary>
		public bool[] IsFieldChanged = new bool[17];

		public RecordHeroInfo()
		{
			this.version = 1;
			this.SetFieldNotChanged();
			// Requires MapChangesetCollection.Instance() and its encoder to be usable at
			// construction time. The handler stored here is the encoder's hero-specific one.
			base.onSendChangedMessage = new RecordBase.OnSendChangedMessage(MapChangesetCollection.Instance().encoder.OnSendChangedMessage_RecordHeroInfo);
		}

		public int Life
		{
			get
			{
				return this.life;
			}
			set
			{
				// The same value leaves the flags unchanged but is still stored. Every integer and
				// long setter below works this way with its own slot.
				if (this.life != value)
				{
					this.IsFieldChanged[1] = true;
					this.isChanged = true;
				}
				this.life = value;
			}
		}

		public int HeroTitle
		{
			get
			{
				return this.heroTitle;
			}
			set
			{
				if (this.heroTitle != value)
				{
					this.IsFieldChanged[2] = true;
					this.isChanged = true;
				}
				this.heroTitle = value;
			}
		}

		public int Dps
		{
			get
			{
				return this.dps;
			}
			set
			{
				if (this.dps != value)
				{
					this.IsFieldChanged[3] = true;
					this.isChanged = true;
				}
				this.dps = value;
			}
		}

		public float DamagePerAttack
		{
			get
			{
				return this.damagePerAttack;
			}
			set
			{
				// 1.401298E-45f is float.Epsilon, so only an identical value counts as unchanged.
				// For example, 12.5 over 12.5 sets no flag, 12.5 over 12.6 flags slot 4, and a NaN
				// on either side always flags.
				if (!(this.damagePerAttack >= value - 1.401298E-45f) || !(this.damagePerAttack <= value + 1.401298E-45f))
				{
					this.IsFieldChanged[4] = true;
					this.isChanged = true;
				}
				this.damagePerAttack = value;
			}
		}

		public float AttackPerSecond
		{
			get
			{
				return this.attackPerSecond;
			}
			set
			{
				if (!(this.attackPerSecond >= value - 1.401298E-45f) || !(this.attackPerSecond <= value + 1.401298E-45f))
				{
					this.IsFieldChanged[5] = true;
					this.isChanged = true;
				}
				this.attackPerSecond = value;
			}
		}

		public int CurrentExp
		{
			get
			{
				return this.currentExp;
			}
			set
			{
				if (this.currentExp != value)
				{
					this.IsFieldChanged[6] = true;
					this.isChanged = true;
				}
				this.currentExp = value;
			}
		}

		public int Speed
		{
			get
			{
				return this.speed;
			}
			set
			{
				if (this.speed != value)
				{
					this.IsFieldChanged[7] = true;
					this.isChanged = true;
				}
				this.speed = value;
			}
		}

		public int Level
		{
			get
			{
				return this.level;
			}
			set
			{
				if (this.level != value)
				{
					this.IsFieldChanged[8] = true;
					this.isChanged = true;
				}
				this.level = value;
			}
		}

		public long StartCureTime
		{
			get
			{
				return this.startCureTime;
			}
			set
			{
				if (this.startCureTime != value)
				{
					this.IsFieldChanged[9] = true;
					this.isChanged = true;
				}
				this.startCureTime = value;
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
					this.IsFieldChanged[10] = true;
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
					this.IsFieldChanged[11] = true;
					this.isChanged = true;
				}
				this.skillCollDownTimer1 = value;
			}
		}

		public float HpWithoutBuff
		{
			get
			{
				return this.hpWithoutBuff;
			}
			set
			{
				// Uses the same near-equality check as DamagePerAttack, on slot 12.
				if (!(this.hpWithoutBuff >= value - 1.401298E-45f) || !(this.hpWithoutBuff <= value + 1.401298E-45f))
				{
					this.IsFieldChanged[12] = true;
					this.isChanged = true;
				}
				this.hpWithoutBuff = value;
			}
		}

		public int HeroName
		{
			get
			{
				return this.heroName;
			}
			set
			{
				if (this.heroName != value)
				{
					this.IsFieldChanged[13] = true;
					this.isChanged = true;
				}
				this.heroName = value;
			}
		}

		public int EquipmentIndex
		{
			get
			{
				return this.equipmentIndex;
			}
			set
			{
				if (this.equipmentIndex != value)
				{
					this.IsFieldChanged[14] = true;
					this.isChanged = true;
				}
				this.equipmentIndex = value;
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
					this.IsFieldChanged[15] = true;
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
					this.IsFieldChanged[16] = true;
					this.isChanged = true;
				}
				this.skillCount1 = value;
			}
		}

		/// <summary>
		/// Unlike the battle log record there are no nested lists, so clearing the flags, isChanged
		/// and changedType is the whole reset.
		/// </summary>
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
		/// Creates the macro on first use with uid and every stat, then overwrites that same
		/// instance on later calls. uid is not refreshed after creation, and every caller receives
		/// the one shared object.
		/// </summary>
		public override AbstractMacro GetMacro()
		{
			if (this._myMacro == null)
			{
				this._myMacro = new RecordHeroInfoMacro(this.uid, this.life, this.heroTitle, this.dps, this.damagePerAttack, this.attackPerSecond, this.currentExp, this.speed, this.level, this.startCureTime, this.skillCollDownTimer0, this.skillCollDownTimer1, this.hpWithoutBuff, this.heroName, this.equipmentIndex, this.skillCount0, this.skillCount1);
			}
			else
			{
				this._myMacro.Life = this.life;
				this._myMacro.HeroTitle = this.heroTitle;
				this._myMacro.Dps = this.dps;
				this._myMacro.DamagePerAttack = this.damagePerAttack;
				this._myMacro.AttackPerSecond = this.attackPerSecond;
				this._myMacro.CurrentExp = this.currentExp;
				this._myMacro.Speed = this.speed;
				this._myMacro.Level = this.level;
				this._myMacro.StartCureTime = this.startCureTime;
				this._myMacro.SkillCollDownTimer0 = this.skillCollDownTimer0;
				this._myMacro.SkillCollDownTimer1 = this.skillCollDownTimer1;
				this._myMacro.HpWithoutBuff = this.hpWithoutBuff;
				this._myMacro.HeroName = this.heroName;
				this._myMacro.EquipmentIndex = this.equipmentIndex;
				this._myMacro.SkillCount0 = this.skillCount0;
				this._myMacro.SkillCount1 = this.skillCount1;
			}
			return this._myMacro;
		}

		/// <summary>
		/// Flags are cleared before the copy, and fields are set directly rather than through the
		/// setters, so a refreshed record starts clean. A macro of another type throws
		/// InvalidCastException, and a null macro throws NullReferenceException on the first member
		/// access.
		/// </summary>
		public void RefeshFromMacro(AbstractMacro macro)
		{
			this.SetFieldNotChanged();
			this.uid = ((RecordHeroInfoMacro)((object)macro)).Uid;
			this.life = ((RecordHeroInfoMacro)((object)macro)).Life;
			this.heroTitle = ((RecordHeroInfoMacro)((object)macro)).HeroTitle;
			this.dps = ((RecordHeroInfoMacro)((object)macro)).Dps;
			this.damagePerAttack = ((RecordHeroInfoMacro)((object)macro)).DamagePerAttack;
			this.attackPerSecond = ((RecordHeroInfoMacro)((object)macro)).AttackPerSecond;
			this.currentExp = ((RecordHeroInfoMacro)((object)macro)).CurrentExp;
			this.speed = ((RecordHeroInfoMacro)((object)macro)).Speed;
			this.level = ((RecordHeroInfoMacro)((object)macro)).Level;
			this.startCureTime = ((RecordHeroInfoMacro)((object)macro)).StartCureTime;
			this.skillCollDownTimer0 = ((RecordHeroInfoMacro)((object)macro)).SkillCollDownTimer0;
			this.skillCollDownTimer1 = ((RecordHeroInfoMacro)((object)macro)).SkillCollDownTimer1;
			this.hpWithoutBuff = ((RecordHeroInfoMacro)((object)macro)).HpWithoutBuff;
			this.heroName = ((RecordHeroInfoMacro)((object)macro)).HeroName;
			this.equipmentIndex = ((RecordHeroInfoMacro)((object)macro)).EquipmentIndex;
			this.skillCount0 = ((RecordHeroInfoMacro)((object)macro)).SkillCount0;
			this.skillCount1 = ((RecordHeroInfoMacro)((object)macro)).SkillCount1;
		}

		public override RecordType recordType
		{
			get
			{
				return RecordType.RecordHeroInfo;
			}
		}

		/// <summary>
		/// The values match the IsFieldChanged slots, and fieldCount (17) equals the array length.
		/// Adding a stat means extending this enum and the array, adding a setter slot, and copying
		/// the stat both ways between the record and the macro.
		/// </summary>
		public enum FieldId
		{
			version,
			life,
			heroTitle,
			dps,
			damagePerAttack,
			attackPerSecond,
			currentExp,
			speed,
			level,
			startCureTime,
			skillCollDownTimer0,
			skillCollDownTimer1,
			hpWithoutBuff,
			heroName,
			equipmentIndex,
			skillCount0,
			skillCount1,
			fieldCount
		}
	}
}
