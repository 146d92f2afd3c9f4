/*
 * On enable, shows the current progress score rounded to an int, animated through an enabled
 * TextNumberAnimator or otherwise formatted with TextUtils.Score.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TextLevelScore : MonoBehaviour
{
    void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        var progress = ProgressSaver.Instance.GetProgress();
        var animator = GetComponent<TextNumberAnimator>();
        var score = Mathf.RoundToInt(progress.score);

        if (animator && animator.enabled)
        {
            // The animator formats its frames with TextUtils.Coins, not Score.
            animator.Animate(score);
        }
        else
        {
            GetComponent<Text>().text = TextUtils.Score(score);
        }
    }
}
