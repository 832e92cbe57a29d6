/*
 * Holds the coefficient settings for one TokenExchangeType, copied from a db_TokenExchange record.
 * It stores them in a MemoryStream as the enum's Int32 value followed by three floats. DeSerialize
 * reads that same sequence back and casts the first integer to TokenExchangeType without checking
 * that it is a defined member.
 */
using System;
using AutoGenerate.DbClass;
using AutoGenerate.Type;

namespace AutoGenerate.Data
{
	[Serializable]
	public class TokenExchangeRulesProperty : PropertyBase
	{
		public TokenExchangeType TokenExchangeType;
		public Single CoefInitial;
		public Single CoefDelta;
		public Single CoefThreshold;

		public void FillByDb(db_base data)
		{
			db_TokenExchange d = data as db_TokenExchange;
			TokenExchangeType = d.TokenExchangeType;
			CoefInitial = d.CoefInitial;
			CoefDelta = d.CoefDelta;
			CoefThreshold = d.CoefThreshold;
		}

		public override void Serialize(System.IO.MemoryStream stream)
		{
			RecordHelper.WriteInt(stream, (Int32)TokenExchangeType);
			RecordHelper.WriteFloat(stream, CoefInitial);
			RecordHelper.WriteFloat(stream, CoefDelta);
			RecordHelper.WriteFloat(stream, CoefThreshold);
		}

		public override void DeSerialize(System.IO.MemoryStream stream)
		{
			TokenExchangeType = (TokenExchangeType)RecordHelper.ReadInt(stream);
			CoefInitial = RecordHelper.ReadFloat(stream);
			CoefDelta = RecordHelper.ReadFloat(stream);
			CoefThreshold = RecordHelper.ReadFloat(stream);
		}
	}
}
