/*
 * Holds one match-rules row made of an int ID and fifteen floats. FillByDb fills it from a
 * db_MatchRules record. Serialize writes it to a MemoryStream, and DeSerialize restores it from
 * one. The two stream methods mirror each other: Serialize writes the ID with
 * RecordHelper.WriteInt and then each float with WriteFloat, in declaration order. DeSerialize
 * reads them back in the same order. A stored record therefore decodes correctly only while both
 * methods keep an identical sequence and identical value kinds.
 */
using AutoGenerate.DbClass;
using System;
using System.IO;

namespace AutoGenerate.Data
{
    /// <summary>
    /// The attribute lets the runtime's built-in serializers handle this class; that path is
    /// separate from the hand-written RecordHelper format below.
    /// </summary>
    [Serializable]
	public class MatchRulesProperty : PropertyBase
	{
        /// <summary>
        /// The only integer field, and the first value in the stream, so a reader must take an int
        /// before the block of floats.
        /// </summary>
        public System.Int32 ID;

        public System.Single AW_BaseFameInitial;

        public System.Single AW_BaseFameDelta;

        public System.Single AW_LeftThreshold;

        public System.Single AW_RightThresholdCoef;

        public System.Single AW_PlayerFameInitial;

        public System.Single AW_PlayerFameDelta;

        public System.Single AW_FameDecreaseCoef;

        public System.Single AD_BaseFameInitial;

        public System.Single AD_BaseDelta;

        public System.Single AD_LeftThreshold;

        public System.Single AD_RightThresholdCoef;

        public System.Single AD_PlayerFameInitial;

        public System.Single AD_PlayerFameDelta;

        public System.Single FameDDefeatCoef;

        public System.Single FameDWinCoef;

		public MatchRulesProperty() { }

		/// <summary>
		/// Copies every field from the database row one to one. The `as` cast yields null when data
		/// is not a db_MatchRules, and the first member access then throws NullReferenceException,
		/// so callers must pass the matching row type.
		/// </summary>
		public void FillByDb(db_base data)
		{
			db_MatchRules temp = data as db_MatchRules;
			this.ID = temp.ID;
			this.AW_BaseFameInitial = temp.AW_BaseFameInitial;
			this.AW_BaseFameDelta = temp.AW_BaseFameDelta;
			this.AW_LeftThreshold = temp.AW_LeftThreshold;
			this.AW_RightThresholdCoef = temp.AW_RightThresholdCoef;
			this.AW_PlayerFameInitial = temp.AW_PlayerFameInitial;
			this.AW_PlayerFameDelta = temp.AW_PlayerFameDelta;
			this.AW_FameDecreaseCoef = temp.AW_FameDecreaseCoef;
			this.AD_BaseFameInitial = temp.AD_BaseFameInitial;
			this.AD_BaseDelta = temp.AD_BaseDelta;
			this.AD_LeftThreshold = temp.AD_LeftThreshold;
			this.AD_RightThresholdCoef = temp.AD_RightThresholdCoef;
			this.AD_PlayerFameInitial = temp.AD_PlayerFameInitial;
			this.AD_PlayerFameDelta = temp.AD_PlayerFameDelta;
			this.FameDDefeatCoef = temp.FameDDefeatCoef;
			this.FameDWinCoef = temp.FameDWinCoef;
		}
        /// <summary>
        /// Writes sixteen values: the ID as an int, then the fifteen floats in declaration order.
        /// Adding, removing or reordering a field here without the same change in DeSerialize
        /// shifts every later value. For example, dropping AW_BaseFameDelta would make DeSerialize
        /// put the AW_LeftThreshold value into AW_BaseFameDelta.
        /// </summary>
        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteInt(stream, this.ID);
            RecordHelper.WriteFloat(stream, this.AW_BaseFameInitial);
            RecordHelper.WriteFloat(stream, this.AW_BaseFameDelta);
            RecordHelper.WriteFloat(stream, this.AW_LeftThreshold);
            RecordHelper.WriteFloat(stream, this.AW_RightThresholdCoef);
            RecordHelper.WriteFloat(stream, this.AW_PlayerFameInitial);
            RecordHelper.WriteFloat(stream, this.AW_PlayerFameDelta);
            RecordHelper.WriteFloat(stream, this.AW_FameDecreaseCoef);
            RecordHelper.WriteFloat(stream, this.AD_BaseFameInitial);
            RecordHelper.WriteFloat(stream, this.AD_BaseDelta);
            RecordHelper.WriteFloat(stream, this.AD_LeftThreshold);
            RecordHelper.WriteFloat(stream, this.AD_RightThresholdCoef);
            RecordHelper.WriteFloat(stream, this.AD_PlayerFameInitial);
            RecordHelper.WriteFloat(stream, this.AD_PlayerFameDelta);
            RecordHelper.WriteFloat(stream, this.FameDDefeatCoef);
            RecordHelper.WriteFloat(stream, this.FameDWinCoef);
        }
        /// <summary>
        /// Reads the sixteen values in exactly the order Serialize wrote them. The stream must be
        /// positioned where Serialize began writing this record.
        /// </summary>
        public override void DeSerialize(MemoryStream stream)
        {
            this.ID = RecordHelper.ReadInt(stream);
            this.AW_BaseFameInitial = RecordHelper.ReadFloat(stream);
            this.AW_BaseFameDelta = RecordHelper.ReadFloat(stream);
            this.AW_LeftThreshold = RecordHelper.ReadFloat(stream);
            this.AW_RightThresholdCoef = RecordHelper.ReadFloat(stream);
            this.AW_PlayerFameInitial = RecordHelper.ReadFloat(stream);
            this.AW_PlayerFameDelta = RecordHelper.ReadFloat(stream);
            this.AW_FameDecreaseCoef = RecordHelper.ReadFloat(stream);
            this.AD_BaseFameInitial = RecordHelper.ReadFloat(stream);
            this.AD_BaseDelta = RecordHelper.ReadFloat(stream);
            this.AD_LeftThreshold = RecordHelper.ReadFloat(stream);
            this.AD_RightThresholdCoef = RecordHelper.ReadFloat(stream);
            this.AD_PlayerFameInitial = RecordHelper.ReadFloat(stream);
            this.AD_PlayerFameDelta = RecordHelper.ReadFloat(stream);
            this.FameDDefeatCoef = RecordHelper.ReadFloat(stream);
            this.FameDWinCoef = RecordHelper.ReadFloat(stream);
        }
	}
}
