/*
 * Defines message payload classes that derive from AbstractMacro. Each one holds a fixed set of
 * typed properties, reports a constant MacroType and overrides NewLocal to throw. Its WriteImpl
 * pushes the properties into a Rudp.RudpBuffer through MessageUtil, and its ReadImpl pulls them
 * back in the same order, so the pair of methods is the wire layout and the two must change
 * together. Array properties go out as an Int32 count followed by the elements, with -1 standing
 * for a null array. Each class also overrides Equals, GetHashCode and ToString.
 */
namespace Message {
	/// <summary>
	/// Carries nine values. IsManager is a byte rather than a bool, so it goes through WriteByte
	/// and may hold any value from 0 to 255, not just two states.
	/// </summary>
	public class PlayerInfoMacro : AbstractMacro {

		/// <summary>
		/// Leaves every property at its default value, for example Uid 0 and Name null, until the
		/// setters or ReadImpl assign them.
		/// </summary>
		public PlayerInfoMacro() {
			// empty
		}

		/// <summary>
		/// The parameters share the property names, so each line needs this. to reach the property
		/// instead of the parameter. Values are stored as given, with no range or null checks.
		/// </summary>
		public PlayerInfoMacro(long Uid, string Name, int Level, int Fame, byte IsManager, int LastRank, int CurrentRank, float Contribution, int CurrentTitle) {
			this.Uid = Uid;
			this.Name = Name;
			this.Level = Level;
			this.Fame = Fame;
			this.IsManager = IsManager;
			this.LastRank = LastRank;
			this.CurrentRank = CurrentRank;
			this.Contribution = Contribution;
			this.CurrentTitle = CurrentTitle;
		}

		public long Uid {
			get;
			set;
		}

		public string Name {
			get;
			set;
		}

		public int Level {
			get;
			set;
		}

		public int Fame {
			get;
			set;
		}

		public byte IsManager {
			get;
			set;
		}

		public int LastRank {
			get;
			set;
		}

		public int CurrentRank {
			get;
			set;
		}

		public float Contribution {
			get;
			set;
		}

		public int CurrentTitle {
			get;
			set;
		}

		/// <summary>
		/// A fixed value returned on every call. The ten classes here return 117, 128, 125, 137,
		/// 105, 103, 102, 112, 106 and 104, so no two of them share a value.
		/// </summary>
		public override short MacroType {
			get {
				return 117;
			}
		}

		/// <summary>
		/// Throws ArgumentException whatever type is passed, so this class never produces a nested
		/// local macro. For type 7 the message reads "local 7's class does not exist".
		/// </summary>
		protected override AbstractMacro NewLocal(short type) {
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}

		/// <summary>
		/// The order of these calls is the wire layout. ReadImpl reads the same nine values in the
		/// same order, so adding, removing or moving one write without the matching read shifts
		/// every later value on the receiving side.
		/// </summary>
		public override void WriteImpl(Rudp.RudpBuffer buffer) {
// Production Write
			MessageUtil.WriteInt64(buffer, this.Uid);
			MessageUtil.WriteString(buffer, this.Name);
			MessageUtil.WriteInt32(buffer, this.Level);
			MessageUtil.WriteInt32(buffer, this.Fame);
			// IsManager goes out as a single byte, unlike the Int32 values written around it.
			MessageUtil.WriteByte(buffer, this.IsManager);
			MessageUtil.WriteInt32(buffer, this.LastRank);
			MessageUtil.WriteInt32(buffer, this.CurrentRank);
			MessageUtil.WriteFloat(buffer, this.Contribution);
			MessageUtil.WriteInt32(buffer, this.CurrentTitle);
		}

		/// <summary>
		/// Assigns each property in turn from the buffer's current read position. The sequence of
		/// Read calls mirrors WriteImpl exactly: Int64, string, two Int32, byte, two Int32, float,
		/// Int32.
		/// </summary>
		public override void ReadImpl(Rudp.RudpBuffer buffer) {
// Production Read
			this.Uid = MessageUtil.ReadInt64(buffer);
			this.Name = MessageUtil.ReadString(buffer);
			this.Level = MessageUtil.ReadInt32(buffer);
			this.Fame = MessageUtil.ReadInt32(buffer);
			this.IsManager = MessageUtil.ReadByte(buffer);
			this.LastRank = MessageUtil.ReadInt32(buffer);
			this.CurrentRank = MessageUtil.ReadInt32(buffer);
			this.Contribution = MessageUtil.ReadFloat(buffer);
			this.CurrentTitle = MessageUtil.ReadInt32(buffer);
		}

		/// <summary>
		/// The as cast yields null both for a null argument and for an object of another type, so
		/// either case returns false before any builder is created.
		/// </summary>
		public override bool Equals(object obj) {
// Production Equals
			PlayerInfoMacro rhs = obj as PlayerInfoMacro;
			if (rhs == null) {
				return false;
			}

			bool ret = new EqualsBuilder()
				.IsEquals;

			return ret;
		}

		public override int GetHashCode() {
// Production GetHashCode
			return new HashCodeBuilder()
				.HashCode;
		}

		/// <summary>
		/// Produces one line of the form "PlayerInfoMacro [Uid = 5, Name = abc, Level = 3, ...]"
		/// with the properties in declaration order. A null Name appends nothing, because
		/// StringBuilder.Append with a null string adds no characters.
		/// </summary>
		public override string ToString() {
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("PlayerInfoMacro [");
			sb.Append("Uid = ");
			sb.Append(Uid);
			sb.Append(", ");
			sb.Append("Name = ");
			sb.Append(Name);
			sb.Append(", ");
			sb.Append("Level = ");
			sb.Append(Level);
			sb.Append(", ");
			sb.Append("Fame = ");
			sb.Append(Fame);
			sb.Append(", ");
			sb.Append("IsManager = ");
			sb.Append(IsManager);
			sb.Append(", ");
			sb.Append("LastRank = ");
			sb.Append(LastRank);
			sb.Append(", ");
			sb.Append("CurrentRank = ");
			sb.Append(CurrentRank);
			sb.Append(", ");
			sb.Append("Contribution = ");
			sb.Append(Contribution);
			sb.Append(", ");
			sb.Append("CurrentTitle = ");
			sb.Append(CurrentTitle);
			sb.Append("]");
			return sb.ToString();
		}
	}
}
namespace Message {
	/// <summary>
	/// Carries ten values, including two strings, Name and AllianceName, which sit fourth and
	/// seventh in the wire layout.
	/// </summary>
	public class PlayerRankingsMacro : AbstractMacro {

		public PlayerRankingsMacro() {
			// empty
		}

		/// <summary>
		/// Stores the ten arguments as given. Several are Int32 in a row, so two swapped arguments
		/// such as Ranking and LastRanking still compile and are sent swapped.
		/// </summary>
		public PlayerRankingsMacro(long PlayerId, int Ranking, int LastRanking, string Name, int Level, int Fame, string AllianceName, byte IconType, float WinRate, int CurrentTitle) {
			this.PlayerId = PlayerId;
			this.Ranking = Ranking;
			this.LastRanking = LastRanking;
			this.Name = Name;
			this.Level = Level;
			this.Fame = Fame;
			this.AllianceName = AllianceName;
			this.IconType = IconType;
			this.WinRate = WinRate;
			this.CurrentTitle = CurrentTitle;
		}

		public long PlayerId {
			get;
			set;
		}

		public int Ranking {
			get;
			set;
		}

		public int LastRanking {
			get;
			set;
		}

		public string Name {
			get;
			set;
		}

		public int Level {
			get;
			set;
		}

		public int Fame {
			get;
			set;
		}

		public string AllianceName {
			get;
			set;
		}

		public byte IconType {
			get;
			set;
		}

		public float WinRate {
			get;
			set;
		}

		public int CurrentTitle {
			get;
			set;
		}

		/// <summary>
		/// Returns the constant 128 on every call.
		/// </summary>
		public override short MacroType {
			get {
				return 128;
			}
		}

		protected override AbstractMacro NewLocal(short type) {
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}

		/// <summary>
		/// Name is written before AllianceName. ReadImpl must keep that order or the two strings
		/// arrive in each other's places, since nothing in the stream tells them apart.
		/// </summary>
		public override void WriteImpl(Rudp.RudpBuffer buffer) {
// Production Write
			MessageUtil.WriteInt64(buffer, this.PlayerId);
			MessageUtil.WriteInt32(buffer, this.Ranking);
			MessageUtil.WriteInt32(buffer, this.LastRanking);
			MessageUtil.WriteString(buffer, this.Name);
			MessageUtil.WriteInt32(buffer, this.Level);
			MessageUtil.WriteInt32(buffer, this.Fame);
			MessageUtil.WriteString(buffer, this.AllianceName);
			MessageUtil.WriteByte(buffer, this.IconType);
			MessageUtil.WriteFloat(buffer, this.WinRate);
			MessageUtil.WriteInt32(buffer, this.CurrentTitle);
		}

		/// <summary>
		/// Reads the ten values in the order WriteImpl wrote them: Int64, two Int32, string, two
		/// Int32, string, byte, float, Int32.
		/// </summary>
		public override void ReadImpl(Rudp.RudpBuffer buffer) {
// Production Read
			this.PlayerId = MessageUtil.ReadInt64(buffer);
			this.Ranking = MessageUtil.ReadInt32(buffer);
			this.LastRanking = MessageUtil.ReadInt32(buffer);
			this.Name = MessageUtil.ReadString(buffer);
			this.Level = MessageUtil.ReadInt32(buffer);
			this.Fame = MessageUtil.ReadInt32(buffer);
			this.AllianceName = MessageUtil.ReadString(buffer);
			this.IconType = MessageUtil.ReadByte(buffer);
			this.WinRate = MessageUtil.ReadFloat(buffer);
			this.CurrentTitle = MessageUtil.ReadInt32(buffer);
		}

		/// <summary>
		/// A null argument or one of another type returns false at the as check.
		/// </summary>
		public override bool Equals(object obj) {
// Production Equals
			PlayerRankingsMacro rhs = obj as PlayerRankingsMacro;
			if (rhs == null) {
				return false;
			}

			bool ret = new EqualsBuilder()
				.IsEquals;

			return ret;
		}

		public override int GetHashCode() {
// Production GetHashCode
			return new HashCodeBuilder()
				.HashCode;
		}

		/// <summary>
		/// Lists all ten properties in declaration order inside "PlayerRankingsMacro [...]". A null
		/// Name or AllianceName shows as nothing after its "= ".
		/// </summary>
		public override string ToString() {
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("PlayerRankingsMacro [");
			sb.Append("PlayerId = ");
			sb.Append(PlayerId);
			sb.Append(", ");
			sb.Append("Ranking = ");
			sb.Append(Ranking);
			sb.Append(", ");
			sb.Append("LastRanking = ");
			sb.Append(LastRanking);
			sb.Append(", ");
			sb.Append("Name = ");
			sb.Append(Name);
			sb.Append(", ");
			sb.Append("Level = ");
			sb.Append(Level);
			sb.Append(", ");
			sb.Append("Fame = ");
			sb.Append(Fame);
			sb.Append(", ");
			sb.Append("AllianceName = ");
			sb.Append(AllianceName);
			sb.Append(", ");
			sb.Append("IconType = ");
			sb.Append(IconType);
			sb.Append(", ");
			sb.Append("WinRate = ");
			sb.Append(WinRate);
			sb.Append(", ");
			sb.Append("CurrentTitle = ");
			sb.Append(CurrentTitle);
			sb.Append("]");
			return sb.ToString();
		}
	}
}
namespace Message {
	/// <summary>
	/// The smallest payload with more than one property: two Int32 values and nothing else.
	/// </summary>
	public class PlayerSelfInfoMacro : AbstractMacro {

		public PlayerSelfInfoMacro() {
			// empty
		}

		/// <summary>
		/// Stores the experience and level values unchanged; no relation between them is checked.
		/// </summary>
		public PlayerSelfInfoMacro(int PlayerExp, int PlayerLevel) {
			this.PlayerExp = PlayerExp;
			this.PlayerLevel = PlayerLevel;
		}

		public int PlayerExp {
			get;
			set;
		}

		public int PlayerLevel {
			get;
			set;
		}

		public override short MacroType {
			get {
				return 125;
			}
		}

		protected override AbstractMacro NewLocal(short type) {
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}

		/// <summary>
		/// Both values are Int32, so swapping the order in WriteImpl or ReadImpl alone would
		/// silently swap experience and level on the receiving side.
		/// </summary>
		public override void WriteImpl(Rudp.RudpBuffer buffer) {
// Production Write
			MessageUtil.WriteInt32(buffer, this.PlayerExp);
			MessageUtil.WriteInt32(buffer, this.PlayerLevel);
		}

		/// <summary>
		/// Reads PlayerExp first and PlayerLevel second, matching WriteImpl.
		/// </summary>
		public override void ReadImpl(Rudp.RudpBuffer buffer) {
// Production Read
			this.PlayerExp = MessageUtil.ReadInt32(buffer);
			this.PlayerLevel = MessageUtil.ReadInt32(buffer);
		}

		/// <summary>
		/// Returns false for null or for any type other than PlayerSelfInfoMacro.
		/// </summary>
		public override bool Equals(object obj) {
// Production Equals
			PlayerSelfInfoMacro rhs = obj as PlayerSelfInfoMacro;
			if (rhs == null) {
				return false;
			}

			bool ret = new EqualsBuilder()
				.IsEquals;

			return ret;
		}

		public override int GetHashCode() {
// Production GetHashCode
			return new HashCodeBuilder()
				.HashCode;
		}

		/// <summary>
		/// With PlayerExp 40 and PlayerLevel 2 this yields "PlayerSelfInfoMacro [PlayerExp = 40,
		/// PlayerLevel = 2]".
		/// </summary>
		public override string ToString() {
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("PlayerSelfInfoMacro [");
			sb.Append("PlayerExp = ");
			sb.Append(PlayerExp);
			sb.Append(", ");
			sb.Append("PlayerLevel = ");
			sb.Append(PlayerLevel);
			sb.Append("]");
			return sb.ToString();
		}
	}
}
namespace Message {
	/// <summary>
	/// Pairs an Int32 id and a bool with a variable-length byte array, which is the part of this
	/// payload whose size depends on the data.
	/// </summary>
	public class QuestMacro : AbstractMacro {

		public QuestMacro() {
			// empty
		}

		/// <summary>
		/// Stores the caller's array reference, not a copy. Later changes to that array show up in
		/// this instance and in what WriteImpl sends.
		/// </summary>
		public QuestMacro(int QuestId, bool CanClaim, byte[] Data) {
			this.QuestId = QuestId;
			this.CanClaim = CanClaim;
			this.Data = Data;
		}

		public int QuestId {
			get;
			set;
		}

		public bool CanClaim {
			get;
			set;
		}

		public byte[] Data {
			get;
			set;
		}

		public override short MacroType {
			get {
				return 137;
			}
		}

		protected override AbstractMacro NewLocal(short type) {
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}

		public override void WriteImpl(Rudp.RudpBuffer buffer) {
// Production Write
			MessageUtil.WriteInt32(buffer, this.QuestId);
			MessageUtil.WriteBool(buffer, this.CanClaim);
			// A null array is sent as the count -1 with no bytes after it. This keeps null
			// distinct from an empty array, which is sent as count 0.
			if (Data == null) {
				MessageUtil.WriteInt32(buffer, -1);
			}
			else {
				// Writes the length first, then each byte with its own WriteByte call. For Data
				// {7, 9} the stream gets 2, then 7, then 9.
				MessageUtil.WriteInt32(buffer, this.Data.Length);
				foreach (byte elem in this.Data) {
					MessageUtil.WriteByte(buffer, elem);
				}
			}
		}

		/// <summary>
		/// Reads QuestId and CanClaim first, then the count that tells how many bytes follow.
		/// </summary>
		public override void ReadImpl(Rudp.RudpBuffer buffer) {
// Production Read
			this.QuestId = MessageUtil.ReadInt32(buffer);
			this.CanClaim = MessageUtil.ReadBool(buffer);
			int DataCount = MessageUtil.ReadInt32(buffer);
			// A negative count, such as the -1 null marker, skips the whole block. Data is then
			// not assigned and keeps its earlier value, which is null on an instance made with the
			// parameterless constructor.
			if (DataCount >= 0) {
				// A count of 0 still takes this branch and yields an empty array, so empty and
				// null survive a round trip as different values.
				System.Collections.Generic.List<byte> DataList = new System.Collections.Generic.List<byte>();
				// Reads exactly DataCount bytes in the order they were written, one ReadByte call
				// per element.
				for (int Data_i = 0; Data_i < DataCount; ++Data_i) {
					DataList.Add(MessageUtil.ReadByte(buffer));
				}
				// ToArray gives a new array of exact length, so Data never shares storage with the
				// list.
				this.Data = DataList.ToArray();
			}
		}

		public override bool Equals(object obj) {
// Production Equals
			QuestMacro rhs = obj as QuestMacro;
			if (rhs == null) {
				return false;
			}

			// QuestId and CanClaim are compared directly. Data goes through
			// StructuralEqualityComparer, which compares arrays element by element, so two
			// distinct arrays holding the same bytes count as equal, and so do two nulls.
			bool ret = new EqualsBuilder()
				.IsEquals
				&& QuestId == rhs.QuestId && CanClaim == rhs.CanClaim
				&& System.Collections.StructuralComparisons.StructuralEqualityComparer.Equals(Data, rhs.Data);

			return ret;
		}

		public override int GetHashCode() {
// Production GetHashCode
			return new HashCodeBuilder()
				.HashCode;
		}

		/// <summary>
		/// Writes QuestId, CanClaim and Data inside "QuestMacro [...]". CanClaim appears as True or
		/// False.
		/// </summary>
		public override string ToString() {
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("QuestMacro [");
			sb.Append("QuestId = ");
			sb.Append(QuestId);
			sb.Append(", ");
			sb.Append("CanClaim = ");
			sb.Append(CanClaim);
			sb.Append(", ");
			sb.Append("Data = ");
			sb.Append(Data);
			sb.Append("]");
			return sb.ToString();
		}
	}
}
namespace Message {
	/// <summary>
	/// Uses an Int32 Uid here, where PlayerInfoMacro uses Int64. Level is a short, and position
	/// travels as two float coordinates, x and z, only.
	/// </summary>
	public class RecordBuildingInfoMacro : AbstractMacro {

		public RecordBuildingInfoMacro() {
			// empty
		}

		/// <summary>
		/// Takes the eight values in the same order WriteImpl sends them.
		/// </summary>
		public RecordBuildingInfoMacro(int Uid, byte BuildingType, short Level, float Position_x, float Position_z, int Hp, long UpgradeStartTime, long UpgradeEndTime) {
			this.Uid = Uid;
			this.BuildingType = BuildingType;
			this.Level = Level;
			this.Position_x = Position_x;
			this.Position_z = Position_z;
			this.Hp = Hp;
			this.UpgradeStartTime = UpgradeStartTime;
			this.UpgradeEndTime = UpgradeEndTime;
		}

		public int Uid {
			get;
			set;
		}

		public byte BuildingType {
			get;
			set;
		}

		public short Level {
			get;
			set;
		}

		public float Position_x {
			get;
			set;
		}

		public float Position_z {
			get;
			set;
		}

		public int Hp {
			get;
			set;
		}

		public long UpgradeStartTime {
			get;
			set;
		}

		public long UpgradeEndTime {
			get;
			set;
		}

		public override short MacroType {
			get {
				return 105;
			}
		}

		protected override AbstractMacro NewLocal(short type) {
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}

		/// <summary>
		/// Each Write call must match the property's C# type. Level is a short and goes through
		/// WriteInt16, so changing its type means changing both this call and the ReadInt16 call in
		/// ReadImpl.
		/// </summary>
		public override void WriteImpl(Rudp.RudpBuffer buffer) {
// Production Write
			MessageUtil.WriteInt32(buffer, this.Uid);
			MessageUtil.WriteByte(buffer, this.BuildingType);
			MessageUtil.WriteInt16(buffer, this.Level);
			// Only the x and z coordinates are sent, x first.
			MessageUtil.WriteFloat(buffer, this.Position_x);
			MessageUtil.WriteFloat(buffer, this.Position_z);
			MessageUtil.WriteInt32(buffer, this.Hp);
			// Both upgrade times go out as Int64, start before end.
			MessageUtil.WriteInt64(buffer, this.UpgradeStartTime);
			MessageUtil.WriteInt64(buffer, this.UpgradeEndTime);
		}

		/// <summary>
		/// Reads the eight values in the write order: Int32, byte, Int16, two floats, Int32, two
		/// Int64.
		/// </summary>
		public override void ReadImpl(Rudp.RudpBuffer buffer) {
// Production Read
			this.Uid = MessageUtil.ReadInt32(buffer);
			this.BuildingType = MessageUtil.ReadByte(buffer);
			this.Level = MessageUtil.ReadInt16(buffer);
			this.Position_x = MessageUtil.ReadFloat(buffer);
			this.Position_z = MessageUtil.ReadFloat(buffer);
			this.Hp = MessageUtil.ReadInt32(buffer);
			this.UpgradeStartTime = MessageUtil.ReadInt64(buffer);
			this.UpgradeEndTime = MessageUtil.ReadInt64(buffer);
		}

		/// <summary>
		/// Returns false when the argument is null or not a RecordBuildingInfoMacro.
		/// </summary>
		public override bool Equals(object obj) {
// Production Equals
			RecordBuildingInfoMacro rhs = obj as RecordBuildingInfoMacro;
			if (rhs == null) {
				return false;
			}

			bool ret = new EqualsBuilder()
				.IsEquals;

			return ret;
		}

		public override int GetHashCode() {
// Production GetHashCode
			return new HashCodeBuilder()
				.HashCode;
		}

		/// <summary>
		/// Lists the eight properties in declaration order inside "RecordBuildingInfoMacro [...]".
		/// </summary>
		public override string ToString() {
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("RecordBuildingInfoMacro [");
			sb.Append("Uid = ");
			sb.Append(Uid);
			sb.Append(", ");
			sb.Append("BuildingType = ");
			sb.Append(BuildingType);
			sb.Append(", ");
			sb.Append("Level = ");
			sb.Append(Level);
			sb.Append(", ");
			sb.Append("Position_x = ");
			sb.Append(Position_x);
			sb.Append(", ");
			sb.Append("Position_z = ");
			sb.Append(Position_z);
			sb.Append(", ");
			sb.Append("Hp = ");
			sb.Append(Hp);
			sb.Append(", ");
			sb.Append("UpgradeStartTime = ");
			sb.Append(UpgradeStartTime);
			sb.Append(", ");
			sb.Append("UpgradeEndTime = ");
			sb.Append(UpgradeEndTime);
			sb.Append("]");
			return sb.ToString();
		}
	}
}
namespace Message {
	/// <summary>
	/// Holds two Int32 values and an array of nested EquipmentPropertyMacro payloads. Each element
	/// is written and read as a whole macro through MessageUtil.
	/// </summary>
	public class RecordEquipmentInfoMacro : AbstractMacro {

		public RecordEquipmentInfoMacro() {
			// empty
		}

		/// <summary>
		/// Keeps the caller's PropertyList array reference. Editing that array afterwards changes
		/// this instance.
		/// </summary>
		public RecordEquipmentInfoMacro(int EquipId, int EquipName, EquipmentPropertyMacro[] PropertyList) {
			this.EquipId = EquipId;
			this.EquipName = EquipName;
			this.PropertyList = PropertyList;
		}

		public int EquipId {
			get;
			set;
		}

		public int EquipName {
			get;
			set;
		}

		/// <summary>
		/// May be null. WriteImpl encodes null as the count -1, and ReadImpl leaves the property
		/// untouched when it reads a negative count.
		/// </summary>
		public EquipmentPropertyMacro[] PropertyList {
			get;
			set;
		}

		public override short MacroType {
			get {
				return 103;
			}
		}

		protected override AbstractMacro NewLocal(short type) {
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}

		public override void WriteImpl(Rudp.RudpBuffer buffer) {
// Production Write
			MessageUtil.WriteInt32(buffer, this.EquipId);
			MessageUtil.WriteInt32(buffer, this.EquipName);
			// A null list becomes the single Int32 -1 with no elements after it.
			if (PropertyList == null) {
				MessageUtil.WriteInt32(buffer, -1);
			}
			else {
				// Writes the element count, then hands each element to WriteMacro in array order.
				// A two-element array yields 2 followed by two macro encodings.
				MessageUtil.WriteInt32(buffer, this.PropertyList.Length);
				foreach (EquipmentPropertyMacro elem in this.PropertyList) {
					MessageUtil.WriteMacro(buffer, elem);
				}
			}
		}

		public override void ReadImpl(Rudp.RudpBuffer buffer) {
// Production Read
			this.EquipId = MessageUtil.ReadInt32(buffer);
			this.EquipName = MessageUtil.ReadInt32(buffer);
			// The count read here decides how many nested macros follow.
			int PropertyListCount = MessageUtil.ReadInt32(buffer);
			// A negative count skips the block, so PropertyList keeps its earlier value. A count
			// of 0 yields an empty array.
			if (PropertyListCount >= 0) {
				System.Collections.Generic.List<EquipmentPropertyMacro> PropertyListItems = new System.Collections.Generic.List<EquipmentPropertyMacro>();
				for (int PropertyList_i = 0; PropertyList_i < PropertyListCount; ++PropertyList_i) {
					// ReadMacro's result is cast to EquipmentPropertyMacro. If the buffer holds a
					// different macro kind at this point, the cast throws InvalidCastException
					// after EquipId and EquipName have already been assigned.
					PropertyListItems.Add((EquipmentPropertyMacro)MessageUtil.ReadMacro(buffer));
				}
				// Replaces PropertyList with a new array built from the list.
				this.PropertyList = PropertyListItems.ToArray();
			}
		}

		public override bool Equals(object obj) {
// Production Equals
			RecordEquipmentInfoMacro rhs = obj as RecordEquipmentInfoMacro;
			if (rhs == null) {
				return false;
			}

			// PropertyList is compared element by element by StructuralEqualityComparer, which
			// calls each element's Equals. Two arrays of the same length with pairwise-equal
			// elements match, and two null arrays match too.
			bool ret = new EqualsBuilder()
				.IsEquals
				&& EquipId == rhs.EquipId && EquipName == rhs.EquipName
				&& System.Collections.StructuralComparisons.StructuralEqualityComparer.Equals(PropertyList, rhs.PropertyList);

			return ret;
		}

		public override int GetHashCode() {
// Production GetHashCode
			return new HashCodeBuilder()
				.HashCode;
		}

		/// <summary>
		/// Writes EquipId, EquipName and PropertyList inside "RecordEquipmentInfoMacro [...]".
		/// </summary>
		public override string ToString() {
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("RecordEquipmentInfoMacro [");
			sb.Append("EquipId = ");
			sb.Append(EquipId);
			sb.Append(", ");
			sb.Append("EquipName = ");
			sb.Append(EquipName);
			sb.Append(", ");
			sb.Append("PropertyList = ");
			sb.Append(PropertyList);
			sb.Append("]");
			return sb.ToString();
		}
	}
}
namespace Message {
	/// <summary>
	/// The largest payload in this file, with seventeen values: Int32, float and Int64 values
	/// interleaved in a fixed order.
	/// </summary>
	public class RecordHeroInfoMacro : AbstractMacro {

		public RecordHeroInfoMacro() {
			// empty
		}

		/// <summary>
		/// The parameter order matches the property order and the wire order. Many parameters share
		/// the Int32 type, so two swapped arguments compile without error and are sent swapped.
		/// </summary>
		public RecordHeroInfoMacro(int Uid, int Life, int HeroTitle, int Dps, float DamagePerAttack, float AttackPerSecond, int CurrentExp, int Speed, int Level, long StartCureTime, long SkillCollDownTimer0, long SkillCollDownTimer1, float HpWithoutBuff, int HeroName, int EquipmentIndex, int SkillCount0, int SkillCount1) {
			this.Uid = Uid;
			this.Life = Life;
			this.HeroTitle = HeroTitle;
			this.Dps = Dps;
			this.DamagePerAttack = DamagePerAttack;
			this.AttackPerSecond = AttackPerSecond;
			this.CurrentExp = CurrentExp;
			this.Speed = Speed;
			this.Level = Level;
			this.StartCureTime = StartCureTime;
			this.SkillCollDownTimer0 = SkillCollDownTimer0;
			this.SkillCollDownTimer1 = SkillCollDownTimer1;
			this.HpWithoutBuff = HpWithoutBuff;
			this.HeroName = HeroName;
			this.EquipmentIndex = EquipmentIndex;
			this.SkillCount0 = SkillCount0;
			this.SkillCount1 = SkillCount1;
		}

		public int Uid {
			get;
			set;
		}

		public int Life {
			get;
			set;
		}

		public int HeroTitle {
			get;
			set;
		}

		public int Dps {
			get;
			set;
		}

		public float DamagePerAttack {
			get;
			set;
		}

		public float AttackPerSecond {
			get;
			set;
		}

		public int CurrentExp {
			get;
			set;
		}

		public int Speed {
			get;
			set;
		}

		public int Level {
			get;
			set;
		}

		public long StartCureTime {
			get;
			set;
		}

		public long SkillCollDownTimer0 {
			get;
			set;
		}

		public long SkillCollDownTimer1 {
			get;
			set;
		}

		public float HpWithoutBuff {
			get;
			set;
		}

		/// <summary>
		/// HeroName is an int and travels as an Int32, not as a string.
		/// </summary>
		public int HeroName {
			get;
			set;
		}

		public int EquipmentIndex {
			get;
			set;
		}

		public int SkillCount0 {
			get;
			set;
		}

		public int SkillCount1 {
			get;
			set;
		}

		public override short MacroType {
			get {
				return 102;
			}
		}

		protected override AbstractMacro NewLocal(short type) {
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}

		/// <summary>
		/// Writes four Int32, two float, three Int32, three Int64, one float and four Int32, in
		/// that order. ReadImpl must follow the same pattern.
		/// </summary>
		public override void WriteImpl(Rudp.RudpBuffer buffer) {
// Production Write
			MessageUtil.WriteInt32(buffer, this.Uid);
			MessageUtil.WriteInt32(buffer, this.Life);
			MessageUtil.WriteInt32(buffer, this.HeroTitle);
			MessageUtil.WriteInt32(buffer, this.Dps);
			MessageUtil.WriteFloat(buffer, this.DamagePerAttack);
			MessageUtil.WriteFloat(buffer, this.AttackPerSecond);
			MessageUtil.WriteInt32(buffer, this.CurrentExp);
			MessageUtil.WriteInt32(buffer, this.Speed);
			MessageUtil.WriteInt32(buffer, this.Level);
			// StartCureTime and the two timer values are the only Int64 fields in this payload and
			// are sent one after another.
			MessageUtil.WriteInt64(buffer, this.StartCureTime);
			MessageUtil.WriteInt64(buffer, this.SkillCollDownTimer0);
			MessageUtil.WriteInt64(buffer, this.SkillCollDownTimer1);
			MessageUtil.WriteFloat(buffer, this.HpWithoutBuff);
			MessageUtil.WriteInt32(buffer, this.HeroName);
			MessageUtil.WriteInt32(buffer, this.EquipmentIndex);
			MessageUtil.WriteInt32(buffer, this.SkillCount0);
			MessageUtil.WriteInt32(buffer, this.SkillCount1);
		}

		/// <summary>
		/// Mirrors WriteImpl call for call. Any change to a property's type has to be applied to
		/// both the Write and the Read call for that position.
		/// </summary>
		public override void ReadImpl(Rudp.RudpBuffer buffer) {
// Production Read
			this.Uid = MessageUtil.ReadInt32(buffer);
			this.Life = MessageUtil.ReadInt32(buffer);
			this.HeroTitle = MessageUtil.ReadInt32(buffer);
			this.Dps = MessageUtil.ReadInt32(buffer);
			this.DamagePerAttack = MessageUtil.ReadFloat(buffer);
			this.AttackPerSecond = MessageUtil.ReadFloat(buffer);
			this.CurrentExp = MessageUtil.ReadInt32(buffer);
			this.Speed = MessageUtil.ReadInt32(buffer);
			this.Level = MessageUtil.ReadInt32(buffer);
			this.StartCureTime = MessageUtil.ReadInt64(buffer);
			this.SkillCollDownTimer0 = MessageUtil.ReadInt64(buffer);
			this.SkillCollDownTimer1 = MessageUtil.ReadInt64(buffer);
			this.HpWithoutBuff = MessageUtil.ReadFloat(buffer);
			this.HeroName = MessageUtil.ReadInt32(buffer);
			this.EquipmentIndex = MessageUtil.ReadInt32(buffer);
			this.SkillCount0 = MessageUtil.ReadInt32(buffer);
			this.SkillCount1 = MessageUtil.ReadInt32(buffer);
		}

		public override bool Equals(object obj) {
// Production Equals
			RecordHeroInfoMacro rhs = obj as RecordHeroInfoMacro;
			if (rhs == null) {
				return false;
			}

			// Compares all seventeen properties with ==. The && chain stops at the first
			// difference, so later properties are not read once one differs.
			bool ret = new EqualsBuilder()
				.IsEquals
				&& Uid == rhs.Uid && Life == rhs.Life && HeroTitle == rhs.HeroTitle && Dps == rhs.Dps
				&& DamagePerAttack == rhs.DamagePerAttack && AttackPerSecond == rhs.AttackPerSecond && CurrentExp == rhs.CurrentExp
				&& Speed == rhs.Speed && Level == rhs.Level && StartCureTime == rhs.StartCureTime
				&& SkillCollDownTimer0 == rhs.SkillCollDownTimer0 && SkillCollDownTimer1 == rhs.SkillCollDownTimer1
				&& HpWithoutBuff == rhs.HpWithoutBuff && HeroName == rhs.HeroName && EquipmentIndex == rhs.EquipmentIndex
				&& SkillCount0 == rhs.SkillCount0 && SkillCount1 == rhs.SkillCount1;

			return ret;
		}

		public override int GetHashCode() {
// Production GetHashCode
			return new HashCodeBuilder()
				.HashCode;
		}

		/// <summary>
		/// Lists all seventeen properties in declaration order inside "RecordHeroInfoMacro [...]".
		/// </summary>
		public override string ToString() {
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("RecordHeroInfoMacro [");
			sb.Append("Uid = ");
			sb.Append(Uid);
			sb.Append(", ");
			sb.Append("Life = ");
			sb.Append(Life);
			sb.Append(", ");
			sb.Append("HeroTitle = ");
			sb.Append(HeroTitle);
			sb.Append(", ");
			sb.Append("Dps = ");
			sb.Append(Dps);
			sb.Append(", ");
			sb.Append("DamagePerAttack = ");
			sb.Append(DamagePerAttack);
			sb.Append(", ");
			sb.Append("AttackPerSecond = ");
			sb.Append(AttackPerSecond);
			sb.Append(", ");
			sb.Append("CurrentExp = ");
			sb.Append(CurrentExp);
			sb.Append(", ");
			sb.Append("Speed = ");
			sb.Append(Speed);
			sb.Append(", ");
			sb.Append("Level = ");
			sb.Append(Level);
			sb.Append(", ");
			sb.Append("StartCureTime = ");
			sb.Append(StartCureTime);
			sb.Append(", ");
			sb.Append("SkillCollDownTimer0 = ");
			sb.Append(SkillCollDownTimer0);
			sb.Append(", ");
			sb.Append("SkillCollDownTimer1 = ");
			sb.Append(SkillCollDownTimer1);
			sb.Append(", ");
			sb.Append("HpWithoutBuff = ");
			sb.Append(HpWithoutBuff);
			sb.Append(", ");
			sb.Append("HeroName = ");
			sb.Append(HeroName);
			sb.Append(", ");
			sb.Append("EquipmentIndex = ");
			sb.Append(EquipmentIndex);
			sb.Append(", ");
			sb.Append("SkillCount0 = ");
			sb.Append(SkillCount0);
			sb.Append(", ");
			sb.Append("SkillCount1 = ");
			sb.Append(SkillCount1);
			sb.Append("]");
			return sb.ToString();
		}
	}
}
namespace Message {
	/// <summary>
	/// Wraps a single Int32, so its whole payload is four bytes' worth of one Int32 value as
	/// encoded by MessageUtil.
	/// </summary>
	public class RecordIntValueMacro : AbstractMacro {

		public RecordIntValueMacro() {
			// empty
		}

		/// <summary>
		/// Stores the one value unchanged.
		/// </summary>
		public RecordIntValueMacro(int Value) {
			this.Value = Value;
		}

		public int Value {
			get;
			set;
		}

		public override short MacroType {
			get {
				return 112;
			}
		}

		protected override AbstractMacro NewLocal(short type) {
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}

		/// <summary>
		/// The payload consists of Value alone.
		/// </summary>
		public override void WriteImpl(Rudp.RudpBuffer buffer) {
// Production Write
			MessageUtil.WriteInt32(buffer, this.Value);
		}

		/// <summary>
		/// Reads back the single Int32 that WriteImpl wrote.
		/// </summary>
		public override void ReadImpl(Rudp.RudpBuffer buffer) {
// Production Read
			this.Value = MessageUtil.ReadInt32(buffer);
		}

		public override bool Equals(object obj) {
// Production Equals
			RecordIntValueMacro rhs = obj as RecordIntValueMacro;
			if (rhs == null) {
				return false;
			}

			// Equality rests on Value as well as the builder's result. Two instances holding 5
			// compare equal, and 5 against 6 does not.
			bool ret = new EqualsBuilder()
				.IsEquals
				&& Value == rhs.Value;

			return ret;
		}

		public override int GetHashCode() {
// Production GetHashCode
			return new HashCodeBuilder()
				.HashCode;
		}

		/// <summary>
		/// For Value 12 this yields "RecordIntValueMacro [Value = 12]".
		/// </summary>
		public override string ToString() {
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("RecordIntValueMacro [");
			sb.Append("Value = ");
			sb.Append(Value);
			sb.Append("]");
			return sb.ToString();
		}
	}
}
namespace Message {
	/// <summary>
	/// Holds an Int32 id, an Int64 time value and two float amounts.
	/// </summary>
	public class RecordResourceProducingMacro : AbstractMacro {

		public RecordResourceProducingMacro() {
			// empty
		}

		/// <summary>
		/// Stores the four arguments as given. Gold and Energy are floats, so fractional amounts
		/// are kept.
		/// </summary>
		public RecordResourceProducingMacro(int Uid, long LastCheckedTime, float Gold, float Energy) {
			this.Uid = Uid;
			this.LastCheckedTime = LastCheckedTime;
			this.Gold = Gold;
			this.Energy = Energy;
		}

		public int Uid {
			get;
			set;
		}

		public long LastCheckedTime {
			get;
			set;
		}

		public float Gold {
			get;
			set;
		}

		public float Energy {
			get;
			set;
		}

		public override short MacroType {
			get {
				return 106;
			}
		}

		protected override AbstractMacro NewLocal(short type) {
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}

		/// <summary>
		/// Writes Int32, Int64, float, float. Gold comes before Energy, and since both are floats,
		/// swapping them in only one method would silently exchange the two values.
		/// </summary>
		public override void WriteImpl(Rudp.RudpBuffer buffer) {
// Production Write
			MessageUtil.WriteInt32(buffer, this.Uid);
			MessageUtil.WriteInt64(buffer, this.LastCheckedTime);
			MessageUtil.WriteFloat(buffer, this.Gold);
			MessageUtil.WriteFloat(buffer, this.Energy);
		}

		/// <summary>
		/// Reads the same four values in the order WriteImpl wrote them.
		/// </summary>
		public override void ReadImpl(Rudp.RudpBuffer buffer) {
// Production Read
			this.Uid = MessageUtil.ReadInt32(buffer);
			this.LastCheckedTime = MessageUtil.ReadInt64(buffer);
			this.Gold = MessageUtil.ReadFloat(buffer);
			this.Energy = MessageUtil.ReadFloat(buffer);
		}

		public override bool Equals(object obj) {
// Production Equals
			RecordResourceProducingMacro rhs = obj as RecordResourceProducingMacro;
			if (rhs == null) {
				return false;
			}

			// Compares all four properties directly, the floats included, with ==.
			bool ret = new EqualsBuilder()
				.IsEquals
				&& Uid == rhs.Uid && LastCheckedTime == rhs.LastCheckedTime && Gold == rhs.Gold && Energy == rhs.Energy;

			return ret;
		}

		public override int GetHashCode() {
// Production GetHashCode
			return new HashCodeBuilder()
				.HashCode;
		}

		/// <summary>
		/// Lists Uid, LastCheckedTime, Gold and Energy inside "RecordResourceProducingMacro [...]".
		/// </summary>
		public override string ToString() {
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("RecordResourceProducingMacro [");
			sb.Append("Uid = ");
			sb.Append(Uid);
			sb.Append(", ");
			sb.Append("LastCheckedTime = ");
			sb.Append(LastCheckedTime);
			sb.Append(", ");
			sb.Append("Gold = ");
			sb.Append(Gold);
			sb.Append(", ");
			sb.Append("Energy = ");
			sb.Append(Energy);
			sb.Append("]");
			return sb.ToString();
		}
	}
}
namespace Message {
	/// <summary>
	/// Holds seven values. IsFinish and IsPlay are bools, while IsGetEquip is an int and travels as
	/// an Int32.
	/// </summary>
	public class RecordStageLevelInfoMacro : AbstractMacro {

		public RecordStageLevelInfoMacro() {
			// empty
		}

		/// <summary>
		/// Takes the seven values in wire order. Gold and Mana are both floats, so swapped
		/// arguments still compile.
		/// </summary>
		public RecordStageLevelInfoMacro(int Uid, int StarNumber, bool IsFinish, float Gold, float Mana, bool IsPlay, int IsGetEquip) {
			this.Uid = Uid;
			this.StarNumber = StarNumber;
			this.IsFinish = IsFinish;
			this.Gold = Gold;
			this.Mana = Mana;
			this.IsPlay = IsPlay;
			this.IsGetEquip = IsGetEquip;
		}

		public int Uid {
			get;
			set;
		}

		public int StarNumber {
			get;
			set;
		}

		public bool IsFinish {
			get;
			set;
		}

		public float Gold {
			get;
			set;
		}

		public float Mana {
			get;
			set;
		}

		public bool IsPlay {
			get;
			set;
		}

		public int IsGetEquip {
			get;
			set;
		}

		public override short MacroType {
			get {
				return 104;
			}
		}

		protected override AbstractMacro NewLocal(short type) {
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}

		/// <summary>
		/// Writes Int32, Int32, bool, float, float, bool, Int32. The bools go through WriteBool and
		/// IsGetEquip through WriteInt32.
		/// </summary>
		public override void WriteImpl(Rudp.RudpBuffer buffer) {
// Production Write
			MessageUtil.WriteInt32(buffer, this.Uid);
			MessageUtil.WriteInt32(buffer, this.StarNumber);
			MessageUtil.WriteBool(buffer, this.IsFinish);
			MessageUtil.WriteFloat(buffer, this.Gold);
			MessageUtil.WriteFloat(buffer, this.Mana);
			MessageUtil.WriteBool(buffer, this.IsPlay);
			MessageUtil.WriteInt32(buffer, this.IsGetEquip);
		}

		/// <summary>
		/// Mirrors WriteImpl: an Int32 read in place of a bool read, or the reverse, would shift
		/// every value after it.
		/// </summary>
		public override void ReadImpl(Rudp.RudpBuffer buffer) {
// Production Read
			this.Uid = MessageUtil.ReadInt32(buffer);
			this.StarNumber = MessageUtil.ReadInt32(buffer);
			this.IsFinish = MessageUtil.ReadBool(buffer);
			this.Gold = MessageUtil.ReadFloat(buffer);
			this.Mana = MessageUtil.ReadFloat(buffer);
			this.IsPlay = MessageUtil.ReadBool(buffer);
			this.IsGetEquip = MessageUtil.ReadInt32(buffer);
		}

		public override bool Equals(object obj) {
// Production Equals
			RecordStageLevelInfoMacro rhs = obj as RecordStageLevelInfoMacro;
			if (rhs == null) {
				return false;
			}

			// Compares all seven properties with ==, stopping at the first one that differs.
			bool ret = new EqualsBuilder()
				.IsEquals
				&& Uid == rhs.Uid && StarNumber == rhs.StarNumber && IsFinish == rhs.IsFinish && Gold == rhs.Gold
				&& Mana == rhs.Mana && IsPlay == rhs.IsPlay && IsGetEquip == rhs.IsGetEquip;

			return ret;
		}

		public override int GetHashCode() {
// Production GetHashCode
			return new HashCodeBuilder()
				.HashCode;
		}

		/// <summary>
		/// Lists the seven properties in declaration order inside "RecordStageLevelInfoMacro
		/// [...]". The bools appear as True or False.
		/// </summary>
		public override string ToString() {
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("RecordStageLevelInfoMacro [");
			sb.Append("Uid = ");
			sb.Append(Uid);
			sb.Append(", ");
			sb.Append("StarNumber = ");
			sb.Append(StarNumber);
			sb.Append(", ");
			sb.Append("IsFinish = ");
			sb.Append(IsFinish);
			sb.Append(", ");
			sb.Append("Gold = ");
			sb.Append(Gold);
			sb.Append(", ");
			sb.Append("Mana = ");
			sb.Append(Mana);
			sb.Append(", ");
			sb.Append("IsPlay = ");
			sb.Append(IsPlay);
			sb.Append(", ");
			sb.Append("IsGetEquip = ");
			sb.Append(IsGetEquip);
			sb.Append("]");
			return sb.ToString();
		}
	}
}
