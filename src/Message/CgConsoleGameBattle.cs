/*
 * Reports a battle outcome as a network message: PlayerId, a Victory flag, DamagePercentage, a
 * DropedTroopInfoMacro array and one DropedHeroInfoMacro. The scalars go through MessageUtil's
 * typed writers, and the macros go through WriteMacro and ReadMacro, with the array preceded by
 * its length. ReadImpl casts each macro it reads back to its declared type, so the buffer must
 * hold macros castable to those types in the order WriteImpl wrote them.
 */
using System;
using System.Text;
using Rudp;
using UnityEngine;

namespace Message
{
	public class CgConsoleGameBattle : AbstractNetMessage
	{
		
		public CgConsoleGameBattle()
		{
		}
	
		public CgConsoleGameBattle(long PlayerId, bool Victory, int DamagePercentage, DropedTroopInfoMacro[] DropedTroopInfoList, DropedHeroInfoMacro DropedHeroInfo)
		{
			this.PlayerId = PlayerId;
			this.Victory = Victory;
			this.DamagePercentage = DamagePercentage;
			this.DropedTroopInfoList = DropedTroopInfoList;
			this.DropedHeroInfo = DropedHeroInfo;
		}
		
	    public long PlayerId
	    {
	    	get;
	    	set;
	    }
	
	    public bool Victory
	    {
	    	get;
	    	set;
	    }
	
	    public int DamagePercentage
	    {
	    	get;
	    	set;
	    }
	
	    public DropedTroopInfoMacro[] DropedTroopInfoList
	    {
	    	get;
	    	set;
	    }
	
	    public DropedHeroInfoMacro DropedHeroInfo
	    {
	    	get;
	    	set;
	    }
	    
	    public override short Type
	    {
			get
			{
				return 222;
			}
		}
		
		public override string TypeName
		{
			get
			{
				return "CG_CONSOLE_GAME_BATTLE";
			}
		}
	
		protected override AbstractMacro NewLocal(short type)
		{
			throw new ArgumentException("local " + type + "\'s class does not exist");
		}
		
		public override void WriteImpl(RudpBuffer buffer)
		{
			MessageUtil.WriteInt64(buffer, PlayerId);
			MessageUtil.WriteBool(buffer, Victory);
			MessageUtil.WriteInt32(buffer, DamagePercentage);
			// A null list is sent as length -1 with no entries. Otherwise the count comes first,
			// followed by one WriteMacro call per entry, so a two-entry list is sent as 2 and then
			// two macros.
			if (DropedTroopInfoList == null)
			{
				MessageUtil.WriteInt32(buffer, -1);
			}
			else
			{
				MessageUtil.WriteInt32(buffer, DropedTroopInfoList.Length);
				foreach (DropedTroopInfoMacro DropedTroopInfoList_i in DropedTroopInfoList)
				{
					MessageUtil.WriteMacro(buffer, DropedTroopInfoList_i);
				}
			}
			// The hero macro is written after the list with no prefix here, and ReadImpl reads it
			// last.
			MessageUtil.WriteMacro(buffer, DropedHeroInfo);
		}
		
		public override void ReadImpl(RudpBuffer buffer)
		{
			PlayerId = MessageUtil.ReadInt64(buffer);
			Victory = MessageUtil.ReadBool(buffer);
			DamagePercentage = MessageUtil.ReadInt32(buffer);
			int DropedTroopInfoListLen = MessageUtil.ReadInt32(buffer);
			// A negative length leaves DropedTroopInfoList unassigned, and a length of 0 yields an
			// empty array.
			if (DropedTroopInfoListLen >= 0)
			{
				DropedTroopInfoList = new DropedTroopInfoMacro[DropedTroopInfoListLen];
				for (int DropedTroopInfoList_i=0; DropedTroopInfoList_i<DropedTroopInfoListLen; DropedTroopInfoList_i++)
				{
					// The cast throws InvalidCastException if the buffer holds a non-null macro of
					// an unrelated type at this position.
					DropedTroopInfoList[DropedTroopInfoList_i] = (DropedTroopInfoMacro)MessageUtil.ReadMacro(buffer);
				}
			}
			DropedHeroInfo = (DropedHeroInfoMacro)MessageUtil.ReadMacro(buffer);
		}
	
	    public override bool Equals(System.Object obj)
	    {
        	CgConsoleGameBattle other = obj as CgConsoleGameBattle;
        	if (other == null)
        	{
        		return false;
        	}
        	EqualsBuilder builder = new EqualsBuilder();
        	return builder.IsEquals;
	    }
	
	    public override int GetHashCode()
	    {
	        HashCodeBuilder builder = new HashCodeBuilder();
		    return builder.HashCode;
	    }
	
	    public override string ToString()
	    {
			StringBuilder builder = new StringBuilder();
			builder.Append("CgConsoleGameBattle [");
			builder.Append("PlayerId = ");
			builder.Append(PlayerId);
		    builder.Append(", ");
			builder.Append("Victory = ");
			builder.Append(Victory);
		    builder.Append(", ");
			builder.Append("DamagePercentage = ");
			builder.Append(DamagePercentage);
		    builder.Append(", ");
			builder.Append("DropedTroopInfoList = ");
			builder.Append(DropedTroopInfoList);
		    builder.Append(", ");
			builder.Append("DropedHeroInfo = ");
			builder.Append(DropedHeroInfo);
			builder.Append("]");
			return builder.ToString();
	    }
	}
}
