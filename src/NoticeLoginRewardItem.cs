/*
 * One day tile in the login reward strip. When selected, it uses the "Rank1" sprite and wraps the
 * day text in an NGUI color tag; otherwise it uses "ItemClassDisable" with plain text. The reward
 * count is shown in both cases.
 */
using UnityEngine;

public class NoticeLoginRewardItem : ItemBase
{
    public UISprite BG;

    public UILabel DayLabel;

    public UILabel NumLabel;

    public void FillData(bool isSelected, string day, string num)
    {
        if (isSelected)
        {
            BG.spriteName = "Rank1";
            DayLabel.text = "[ff0000]" + day + "[-]";
            NumLabel.text = num;
        }
        else
        {
            BG.spriteName = "ItemClassDisable";
            DayLabel.text = day;
            NumLabel.text = num;
        }
    }
}
