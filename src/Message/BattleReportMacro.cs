/*
 * Holds the outcome of one battle as a message macro: win and read flags, damage figures, loot,
 * fame changes for both sides, hero experience, a star byte, two arrays of macros and one nested
 * macro. WriteImpl writes all nineteen properties to a Rudp.RudpBuffer through MessageUtil in
 * declaration order, and ReadImpl must read them back in exactly that order and with the same
 * widths. Each array goes out as an Int32 count followed by its elements, with -1 standing for a
 * null array. ReadImpl uses that count to size a new array before reading each element as a macro.
 * BattleReportLogMacro nests an instance of this class.
 */
namespace Message
{
	using System;
	using System.Text;
	
	using Message;
	
	public class BattleReportMacro : AbstractMacro
	{
	    /// <summary>
	    /// default constructor
	    /// </summary>
	    public BattleReportMacro() 
	    {
	    }
	    
	    /// <summary>
	    /// constructor with all fields
	    /// </summary>
	    public BattleReportMacro(bool BVictory, bool BReaded, float DamagePercentage, int LootGold, int LootEnergy, short Fame_atk_win, short Fame_def_win, short Fame_atk_lose, short Fame_def_lost, int HeroExp, short HeroGetExp, DropedTroopInfoMacro[] DropedTroopInfoList, DropedHeroInfoMacro DropedHeroInfo, bool IsDropAllianceTroop, DamagedBuildingMacro[] BuildingList, byte Star, bool IsRevenge, float HeroDamage, float TotalDamage)
	    {
	        // Array arguments are stored by reference, so later changes to the caller's arrays
	        // show through this instance.
	        this.BVictory = BVictory;
	        this.BReaded = BReaded;
	        this.DamagePercentage = DamagePercentage;
	        this.LootGold = LootGold;
	        this.LootEnergy = LootEnergy;
	        this.Fame_atk_win = Fame_atk_win;
	        this.Fame_def_win = Fame_def_win;
	        this.Fame_atk_lose = Fame_atk_lose;
	        this.Fame_def_lost = Fame_def_lost;
	        this.HeroExp = HeroExp;
	        this.HeroGetExp = HeroGetExp;
	        this.DropedTroopInfoList = DropedTroopInfoList;
	        this.DropedHeroInfo = DropedHeroInfo;
	        this.IsDropAllianceTroop = IsDropAllianceTroop;
	        this.BuildingList = BuildingList;
	        this.Star = Star;
	        this.IsRevenge = IsRevenge;
	        this.HeroDamage = HeroDamage;
	        this.TotalDamage = TotalDamage;
	    }
	    
	    
	            
	    /// <summary>
	    /// BVictory
	    /// </summary>
	    public bool BVictory { get; set; }
	            
	    /// <summary>
	    /// BReaded
	    /// </summary>
	    public bool BReaded { get; set; }
	            
	    /// <summary>
	    /// DamagePercentage
	    /// </summary>
	    public float DamagePercentage { get; set; }
	            
	    /// <summary>
	    /// LootGold
	    /// </summary>
	    public int LootGold { get; set; }
	            
	    /// <summary>
	    /// LootEnergy
	    /// </summary>
	    public int LootEnergy { get; set; }
	            
	    /// <summary>
	    /// Fame_atk_win
	    /// </summary>
	    public short Fame_atk_win { get; set; }
	            
	    /// <summary>
	    /// Fame_def_win
	    /// </summary>
	    public short Fame_def_win { get; set; }
	            
	    /// <summary>
	    /// Fame_atk_lose
	    /// </summary>
	    public short Fame_atk_lose { get; set; }
	            
	    /// <summary>
	    /// Fame_def_lost
	    /// </summary>
	    public short Fame_def_lost { get; set; }
	            
	    /// <summary>
	    /// HeroExp
	    /// </summary>
	    public int HeroExp { get; set; }
	            
	    /// <summary>
	    /// HeroGetExp
	    /// </summary>
	    public short HeroGetExp { get; set; }
	            
	    /// <summary>
	    /// DropedTroopInfoList
	    /// </summary>
	    public DropedTroopInfoMacro[] DropedTroopInfoList { get; set; }
	            
	    /// <summary>
	    /// DropedHeroInfo
	    /// </summary>
	    public DropedHeroInfoMacro DropedHeroInfo { get; set; }
	            
	    /// <summary>
	    /// IsDropAllianceTroop
	    /// </summary>
	    public bool IsDropAllianceTroop { get; set; }
	            
	    /// <summary>
	    /// BuildingList
	    /// </summary>
	    public DamagedBuildingMacro[] BuildingList { get; set; }
	            
	    /// <summary>
	    /// Star
	    /// </summary>
	    public byte Star { get; set; }
	            
	    /// <summary>
	    /// IsRevenge
	    /// </summary>
	    public bool IsRevenge { get; set; }
	            
	    /// <summary>
	    /// HeroDamage
	    /// </summary>
	    public float HeroDamage { get; set; }
	            
	    /// <summary>
	    /// TotalDamage
	    /// </summary>
	    public float TotalDamage { get; set; }
	            
	    #region AbstractMacro Members
	    
	    /// <summary>
	    /// type of the macro
	    /// </summary>
	    public override short MacroType
	    {
	        get
	        {
	            // This class reports the constant 115; each macro class in this namespace returns
	            // its own constant.
	            return (short) 115;
	        }
	    }
	    
	    /// <summary>
	    /// create local macro
	    /// </summary>
	    protected override AbstractMacro NewLocal(short type)
	    {
	        // No local types exist for this macro, so every call throws with the requested number
	        // in the message.
	        throw new ArgumentException("local " + type + "'s class does not exist");        
	    }
	    
	    /// <summary>
	    /// write impl
	    /// </summary>
	    public override void WriteImpl(Rudp.RudpBuffer buffer)
	    {
	        // Fixed-width head of the layout: two bools, a float, two Int32, four Int16, one Int32
	        // and one Int16, in that order.
	        MessageUtil.WriteBool(buffer, BVictory);
	        MessageUtil.WriteBool(buffer, BReaded);
	        MessageUtil.WriteFloat(buffer, DamagePercentage);
	        MessageUtil.WriteInt32(buffer, LootGold);
	        MessageUtil.WriteInt32(buffer, LootEnergy);
	        MessageUtil.WriteInt16(buffer, Fame_atk_win);
	        MessageUtil.WriteInt16(buffer, Fame_def_win);
	        MessageUtil.WriteInt16(buffer, Fame_atk_lose);
	        MessageUtil.WriteInt16(buffer, Fame_def_lost);
	        MessageUtil.WriteInt32(buffer, HeroExp);
	        MessageUtil.WriteInt16(buffer, HeroGetExp);
	        
	        // A null array is written as count -1 with no elements, which lets the reader tell
	        // null apart from an empty array, written as 0.
	        if (DropedTroopInfoList == null)
	        {
	            MessageUtil.WriteInt32(buffer, -1);
	        }
	        else
	        {
	            // Otherwise the length comes first; two troop entries give 2 followed by two
	            // macros.
	            MessageUtil.WriteInt32(buffer, DropedTroopInfoList.Length);
	            foreach (DropedTroopInfoMacro v in DropedTroopInfoList)
	            {
	                MessageUtil.WriteMacro(buffer, v);
	            }        
	        }
	        // Written right after the troop list, so the reader reaches it only after consuming
	        // every troop element.
	        MessageUtil.WriteMacro(buffer, DropedHeroInfo);
	        MessageUtil.WriteBool(buffer, IsDropAllianceTroop);
	        
	        // Same count-prefix scheme as the troop list: -1 for null, otherwise the length and
	        // then each building macro.
	        if (BuildingList == null)
	        {
	            MessageUtil.WriteInt32(buffer, -1);
	        }
	        else
	        {
	            MessageUtil.WriteInt32(buffer, BuildingList.Length);
	            foreach (DamagedBuildingMacro v in BuildingList)
	            {
	                MessageUtil.WriteMacro(buffer, v);
	            }        
	        }
	        // Tail of the layout: byte, bool, float, float, matching the last four reads in
	        // ReadImpl.
	        MessageUtil.WriteByte(buffer, Star);
	        MessageUtil.WriteBool(buffer, IsRevenge);
	        MessageUtil.WriteFloat(buffer, HeroDamage);
	        MessageUtil.WriteFloat(buffer, TotalDamage);
	    }

	    /// <summary>
	    /// read impl
	    /// </summary>
	    public override void ReadImpl(Rudp.RudpBuffer buffer)
	    {
	        BVictory = MessageUtil.ReadBool(buffer);
	        BReaded = MessageUtil.ReadBool(buffer);
	        DamagePercentage = MessageUtil.ReadFloat(buffer);
	        LootGold = MessageUtil.ReadInt32(buffer);
	        LootEnergy = MessageUtil.ReadInt32(buffer);
	        Fame_atk_win = MessageUtil.ReadInt16(buffer);
	        Fame_def_win = MessageUtil.ReadInt16(buffer);
	        Fame_atk_lose = MessageUtil.ReadInt16(buffer);
	        Fame_def_lost = MessageUtil.ReadInt16(buffer);
	        HeroExp = MessageUtil.ReadInt32(buffer);
	        HeroGetExp = MessageUtil.ReadInt16(buffer);
	        {
	            // The braces scope count so the second array block can reuse the name; a count of
	            // 3 allocates three slots and reads three macros in order, and 0 yields an empty
	            // array.
	            int count = MessageUtil.ReadInt32(buffer);
	            // A negative count, written for a null array, skips allocation and leaves
	            // DropedTroopInfoList as it was, which is null on a freshly constructed instance;
	            // a reused instance keeps its old array.
	            if (count >= 0)
	            {
	                DropedTroopInfoList = new DropedTroopInfoMacro[count];
	                for (int i = 0; i < count; ++i)
	                {
	                    // Each element is cast to DropedTroopInfoMacro; a macro of another class
	                    // throws InvalidCastException and stops the read partway.
	                    DropedTroopInfoList[i] = (DropedTroopInfoMacro)MessageUtil.ReadMacro(buffer);
	                }
	            }
	        }
	        // Read only after all troop elements, matching the write order.
	        DropedHeroInfo = (DropedHeroInfoMacro)MessageUtil.ReadMacro(buffer);
	        IsDropAllianceTroop = MessageUtil.ReadBool(buffer);
	        {
	            // Second count-prefixed block, read by the same rules for BuildingList, including
	            // leaving the property untouched on a negative count.
	            int count = MessageUtil.ReadInt32(buffer);
	            if (count >= 0)
	            {
	                BuildingList = new DamagedBuildingMacro[count];
	                for (int i = 0; i < count; ++i)
	                {
	                    BuildingList[i] = (DamagedBuildingMacro)MessageUtil.ReadMacro(buffer);
	                }
	            }
	        }
	        // The four trailing reads must keep WriteImpl's byte, bool, float, float order.
	        Star = MessageUtil.ReadByte(buffer);
	        IsRevenge = MessageUtil.ReadBool(buffer);
	        HeroDamage = MessageUtil.ReadFloat(buffer);
	        TotalDamage = MessageUtil.ReadFloat(buffer);
	    }



	    /// <summary>
	    /// override equals
	    /// </summary>
	    public override bool Equals(object obj)
	    {
	        // as yields null for a null argument or any other type, so both return false.
	        BattleReportMacro tmp = obj as BattleReportMacro;
	        if (tmp == null)
	        {
	            return false;
	        }

	        bool isEquals = true;
	              
	        isEquals &= new EqualsBuilder().IsEquals;
	              
	        return isEquals;
	    }
	    
	    /// <summary>
	    /// override hashCode
	    /// </summary>
	    public override int GetHashCode()
	    {
	        return new HashCodeBuilder().HashCode;
	    }

	    /// <summary>
	    /// override toString
	    /// </summary>
	    public override string ToString()
	    {
	        StringBuilder sb = new StringBuilder();
	        
	        sb.Append("BattleReportMacro [");
	        
	        sb.Append("BVictory = ");
	        sb.Append(BVictory);
	        sb.Append(", ");
	        sb.Append("BReaded = ");
	        sb.Append(BReaded);
	        sb.Append(", ");
	        sb.Append("DamagePercentage = ");
	        sb.Append(DamagePercentage);
	        sb.Append(", ");
	        sb.Append("LootGold = ");
	        sb.Append(LootGold);
	        sb.Append(", ");
	        sb.Append("LootEnergy = ");
	        sb.Append(LootEnergy);
	        sb.Append(", ");
	        sb.Append("Fame_atk_win = ");
	        sb.Append(Fame_atk_win);
	        sb.Append(", ");
	        sb.Append("Fame_def_win = ");
	        sb.Append(Fame_def_win);
	        sb.Append(", ");
	        sb.Append("Fame_atk_lose = ");
	        sb.Append(Fame_atk_lose);
	        sb.Append(", ");
	        sb.Append("Fame_def_lost = ");
	        sb.Append(Fame_def_lost);
	        sb.Append(", ");
	        sb.Append("HeroExp = ");
	        sb.Append(HeroExp);
	        sb.Append(", ");
	        sb.Append("HeroGetExp = ");
	        sb.Append(HeroGetExp);
	        sb.Append(", ");
	        sb.Append("DropedTroopInfoList = ");
	        // For an array, Append writes the array type's name, such as
	        // "Message.DropedTroopInfoMacro[]", not its elements; a null array adds nothing after
	        // the label.
	        sb.Append(DropedTroopInfoList);
	        sb.Append(", ");
	        sb.Append("DropedHeroInfo = ");
	        sb.Append(DropedHeroInfo);
	        sb.Append(", ");
	        sb.Append("IsDropAllianceTroop = ");
	        sb.Append(IsDropAllianceTroop);
	        sb.Append(", ");
	        sb.Append("BuildingList = ");
	        sb.Append(BuildingList);
	        sb.Append(", ");
	        sb.Append("Star = ");
	        sb.Append(Star);
	        sb.Append(", ");
	        sb.Append("IsRevenge = ");
	        sb.Append(IsRevenge);
	        sb.Append(", ");
	        sb.Append("HeroDamage = ");
	        sb.Append(HeroDamage);
	        sb.Append(", ");
	        sb.Append("TotalDamage = ");
	        sb.Append(TotalDamage);
	        
	        sb.Append("]");
	    
	        return sb.ToString();
	    }

	    #endregion
	}
}
