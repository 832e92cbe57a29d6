/*
 * Holds and draws one row of a VIP comparison table. A data type of 0 marks the header row. The
 * header row shows the title grid, with a big and a small label for each VIP level. Any other type
 * shows the normal grid, with one text for each level. Title is set in both cases.
 */
using UnityEngine;
    
    class ItemVipIntroductionData : ItemDataBase
    {
        public string Title;
        public string Vip1Intd;
        public string Vip2Intd;
        public string Vip3Intd;
        public string Vip4Intd;

        /// <summary>
        /// FillData only treats 0 specially, and it reads the vipTitle fields only for that header
        /// row.
        /// </summary>
        public int type;
        //0代表vip标题1（vip等级，权利标题）其他正常配置

        public string vipTitle1;
        public string vipTitle2;
        public string vipTitle3;
        public string vipTitle4;
    }

    [AddComponentMenu("UI/Items/ItemVipIntroduction")]
    class ItemVipIntroduction : ItemBase
    {
        public UILabel Title;
        public UILabel Vip1Intd;
        public UILabel Vip2Intd;
        public UILabel Vip3Intd;
        public UILabel Vip4Intd;
        public UIGrid normailRoot;
        public UIGrid titleRoot;
        public UILabel Vip0TitleBig;
        public UILabel Vip0TitleSmall;

        public UILabel Vip1TitleBig;
        public UILabel Vip1TitleSmall;
        public UILabel Vip2TitleBig;
        public UILabel Vip2TitleSmall;
        public UILabel Vip3TitleBig;
        public UILabel Vip3TitleSmall;
        public UILabel Vip4TitleBig;
        public UILabel Vip4TitleSmall;

        ItemVipIntroductionData _data;
        public void FillData(ItemVipIntroductionData data)
        {
            _data = data;
            Title.text = _data.Title;
            
            // In the header row the Vip*Intd strings go to the big labels and the vipTitle*
            // strings to the small ones, so Vip2Intd and vipTitle2 both land in column 2.
            if (_data.type == 0)
            {
                normailRoot.gameObject.SetActive(false);
                titleRoot.gameObject.SetActive(true);
                Vip1TitleBig.text = _data.Vip1Intd;
                Vip1TitleSmall.text = _data.vipTitle1;
                Vip2TitleBig.text = _data.Vip2Intd;
                Vip2TitleSmall.text = _data.vipTitle2;
                Vip3TitleBig.text = _data.Vip3Intd;
                Vip3TitleSmall.text = _data.vipTitle3;
                Vip4TitleBig.text = _data.Vip4Intd;
                Vip4TitleSmall.text = _data.vipTitle4;
                // The Vip0 labels are only shown or hidden here, never given text, so they keep
                // the text from the prefab.
                Vip0TitleBig.gameObject.SetActive(true);
                Vip0TitleSmall.gameObject.SetActive(true);
                
            }
            else
            {
                // Each branch hides the other branch's root and sets the Vip0 labels to match, so
                // a reused row can switch between layouts cleanly.
                normailRoot.gameObject.SetActive(true);
                titleRoot.gameObject.SetActive(false);
                Vip0TitleBig.gameObject.SetActive(false);
                Vip0TitleSmall.gameObject.SetActive(false);
                Vip1Intd.text = _data.Vip1Intd;
                Vip2Intd.text = _data.Vip2Intd;
                Vip3Intd.text = _data.Vip3Intd;
                Vip4Intd.text = _data.Vip4Intd;
            }
           
        }
    }
