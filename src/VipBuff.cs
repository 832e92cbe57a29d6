/*
 * Reads the vip-reason effect from three specific buff types held by GameBuffManager, doing a
 * fresh lookup on each access so the result follows the latest buff messages.
 */
using AutoGenerate.Type;

    public class VipBuff
    {
        public VipBuff()
        { }

        /// <summary>
        /// Null when the player has no HeroPvpExpEnhance buff or that buff has no effect with
        /// AffectReason.vip; the other two properties follow the same pattern for their buff types.
        /// </summary>
        public GameBuffEffect HeroPvpExpEnhanceBuff
        {
            get
            {
                GameBuff buff = GameBuffManager.Instance.GetBuff(BufType.HeroPvpExpEnhance);
                if (null == buff)
                    return null;

                return buff.GetEffect(AffectReason.vip);
            }
        }

        public GameBuffEffect LuckyEnhanceBuff
        {
            get
            {
                GameBuff buff = GameBuffManager.Instance.GetBuff(BufType.LuckyEnhance);
                if (null == buff)
                    return null;

                return buff.GetEffect(AffectReason.vip);
            }
        }

        public GameBuffEffect LootAmountEnhanceBuff
        {
            get
            {
                GameBuff buff = GameBuffManager.Instance.GetBuff(BufType.LootAmountEnhance);
                if (null == buff)
                    return null;

                return buff.GetEffect(AffectReason.vip);
            }
        }
    }
