/*
 * Shows the current progress's best score, rounded to an int, on its Text, animated through
 * TextNumberAnimator when one is enabled; Refresh has to be called from elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TextLevelBestScore : MonoBehaviour
{
    private TextNumberAnimator animator;

    void Start()
    {
        animator = GetComponent<TextNumberAnimator>();
    }

    public void Refresh()
    {
        var progress = ProgressSaver.Instance.GetProgress();
        var bestScore = Mathf.RoundToInt(progress.bestScore);
        // If Refresh runs before Start, animator is still null and the text is set directly.
        if (animator && animator.enabled)
        {
            animator.Animate(bestScore);
        }
        else
        {
            GetComponent<Text>().text = TextUtils.Coins(bestScore);
        }
    }
}
