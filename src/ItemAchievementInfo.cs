using AutoGenerate.Type;
using UnityEngine;

/// <summary>
/// One achievement group: the tier the player works on, its progress, the stars of the tiers
/// reached, its two rewards and the claim button, shown once the tier is reached and not yet
/// claimed. A tap on claim hands the achievement type to data.callback.
/// </summary>
[AddComponentMenu("UI/Items/ItemAchievementInfo")]
class ItemAchievementInfo : ItemBase
{
    public UILabel title;
    public UILabel description;
    public UISprite[] stars;
    public ItemProgressBar progress;
    public UISprite rewardIcon1;
    public UILabel reward1;
    public UISprite rewardIcon2;
    public UILabel reward2;
    public ItemButton btnClaim;
    public GameObject claimedMark;

    public void FillData(ItemAchievementInfoData data)
    {
        title.text = Localization.instance.Get("ACHIEVEMENT_" + data.achievementType);
        description.text = Localization.instance.Get("ACHIEVEMENT_DESC_" + data.achievementType);
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].gameObject.SetActive(i < data.groupTotalNum);
            stars[i].spriteName = i < data.groupUnlockNum ? "Star" : "StarGray";
        }
        progress.FillData(string.Empty, null, data.totalNum, Mathf.Min(data.completeNum, data.totalNum),
                          ItemProgressBar.ProgressType.Common, ItemProgressBar.TextSuffixFormat.CurrentMax, true);
        SetReward(rewardIcon1, reward1, data.rewordType1, data.reword1);
        SetReward(rewardIcon2, reward2, data.rewordType2, data.reword2);

        bool reached = data.completeNum >= data.totalNum;
        btnClaim.gameObject.SetActive(reached && !data.bHasClaimed);
        btnClaim.SetBtnCallback((int)data.achievementType, data.callback);
        if (claimedMark != null)
        {
            claimedMark.SetActive(data.bHasClaimed);
        }
    }

    private static void SetReward(UISprite icon, UILabel label, RewardType type, int num)
    {
        bool show = num > 0;
        icon.gameObject.SetActive(show);
        label.gameObject.SetActive(show);
        icon.spriteName = type.ToString();
        label.text = num.ToString();
    }

    public override void SetBtnEnable(bool bEnable)
    {
        btnClaim.SetClickEnable(bEnable);
    }
}
