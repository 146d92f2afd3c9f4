/*
 * Boost priced at 200 coins per unit, so 4 cost 800. It passes the bought count to SkillSlowmotion
 * and sets its own reward title.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class SlowmotionBoost : BoostStoreItem
{
    const int FIRST_PRICE = 200;

    protected override int CalcPrice()
    {
        return FIRST_PRICE * CurrentCount;
    }

    protected override void OnBought()
    {
        SkillSlowmotion.OnBought(CurrentCount);
    }

    public override void SetReceiveTitleText(Text text)
    {
        text.text = LocalizationManager.GetTermTranslation("UI_DIALOG_RECEIVED_SLOWMOTION");
    }
}
