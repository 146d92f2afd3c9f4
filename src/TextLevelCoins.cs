/*
 * On enable, shows the current progress's coins as "+ " and a formatted number, adding " (xM)"
 * when the active scene's bonus multiplier is above 1, set either directly or through an enabled
 * TextNumberAnimator.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Text))]
public class TextLevelCoins : MonoBehaviour
{
    void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        var progress = ProgressSaver.Instance.GetProgress();
        var animator = GetComponent<TextNumberAnimator>();

        var bonusMulti = Levels.BonusLevelCoinsMultiplier(SceneManager.GetActiveScene().name);
        // A multiplier of 1 or less adds no suffix.
        var bonusMultiString = (bonusMulti > 1) ? string.Format(" (x{0})", bonusMulti) : string.Empty;
        var coins = Mathf.RoundToInt(progress.CalculateCoins());
        
        if (animator && animator.enabled)
        {
            // Prefix and postfix are set before Animate so the animator can strip them from the
            // current text before parsing it, and can add them to each frame.
            animator.prefix = "+ ";
            animator.postfix = bonusMultiString;
            animator.Animate(coins);
        }
        else
        {
            GetComponent<Text>().text = "+ " + TextUtils.Coins(coins) + bonusMultiString;
        }
    }
}
