/*
 * Plain row of public fields: int Level and Points, float HeroPvpExpEnhance and LootAmountEnhance,
 * and int per-day counts, all zero until set.
 */
namespace AutoGenerate.DbClass
{
    public class db_vipAffectContent : db_base
    {
        public int Level;
        public int Points;
        public float HeroPvpExpEnhance;
        public int HeroPvpExpEnhanceNumPerDay;
        public int LuckyEnhance;
        public float LootAmountEnhance;
        public int LootAmountEnhanceNumPerDay;
        public int BonusPointsForLoginPerDay;
        public int PenaltyPointsForExpirePerDay;
    }
}
