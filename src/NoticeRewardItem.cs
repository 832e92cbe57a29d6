/*
 * Holds inspector references to a reward entry's title label and button, with no logic.
 */
using UnityEngine;

public class NoticeRewardItem : ItemBase
{
    public UILabel TitleLabel;

    public ItemButton RewardButton;
}
