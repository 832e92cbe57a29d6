/*
 * Pairs a two-string data object with a row that copies its Title and Value into two labels each
 * time it is filled.
 */
using UnityEngine;

    class ItemVipBenefitData : ItemDataBase
    {
        public string Title;
        public string Value;
    }

    [AddComponentMenu("UI/Items/ItemVipBenefit")]
    class ItemVipBenefit : ItemBase
    {
        public UILabel Title;
        public UILabel Value;
        ItemVipBenefitData _data;
        public void FillData(ItemVipBenefitData data)
        {
            _data = data;
            Title.text = _data.Title;
            Value.text = _data.Value;
        }
    }
