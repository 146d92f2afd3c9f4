/*
 * Shows the seed target for one star as "seeds / total lights" and, if that star was not earned,
 * fades the canvas group in after a per-star delay. When the fade starts, the canvas moves up in
 * sorting order and one level up the hierarchy. The canvas is hidden when the level has no lights.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(Text))]
public class TextSeedsPerStar : MonoBehaviour {

    public enum Star { one, two, three };

    private const string format = "{0} / {1}";
    private const float OFFSET = 2;
    private const float DELAY_ONE = 3;
    /// <summary>
    /// The delays step by 0.6 s, so stars one, two and three fade in one after another.
    /// </summary>
    private const float DELAY_TWO = 3.6f;
    private const float DELAY_THREE = 4.2f;
    private const float FADE_DURATION = 1;
    private const int CANVAS_SORTING_ORDER = 17;
    
    public Star star;
    public Canvas canvas;
    public CanvasGroup canvasGroup;

    void Start()
    {
        var progress = ProgressSaver.Instance.GetProgress();
        // A total of 0 hides the canvas; the text and the fade below still run.
        var enable = progress.totalCountOfLights > 0;
        canvas.gameObject.SetActive(enable);
        GetComponent<Text>().text = string.Format(format, GetSeedsCount(progress), progress.totalCountOfLights);
        if (!IsStarReceived(progress))
        {
            // The getter returns 0 every time, so the tween runs from 0 to 1 and ignores the
            // group's current alpha.
            DOTween.To(() => { return 0f; }, (alpha) => 
            {
                canvasGroup.alpha = alpha;
            }, 1f, FADE_DURATION).SetDelay(GetFadeDelay()).SetUpdate(true).OnStart(() => 
            {
                canvas.sortingOrder = CANVAS_SORTING_ORDER;
                // Reparents the canvas to its grandparent, so it needs a parent that itself has a
                // parent when the fade starts.
                canvas.transform.SetParent(canvas.transform.parent.parent);
            });
        }
    }

    /// <summary>
    /// The thresholds are 25%, 70% and 99% of total lights, rounded: with 20 lights, star one needs
    /// 5, star two 14 and star three 20 (19.8 rounds up).
    /// </summary>
    int GetSeedsCount(Progress progress)
    {
        var count = 0;
        if (star == Star.one)
        {
            count = Mathf.RoundToInt(0.25f * progress.totalCountOfLights);
        }
         if (star == Star.two)
        {
            count = Mathf.RoundToInt(0.7f * progress.totalCountOfLights);
        }
         if (star == Star.three)
        {
            count = Mathf.RoundToInt(0.99f * progress.totalCountOfLights);
        }
        return count;
    }

    float GetFadeDelay()
    {
        if (star == Star.one)
        {
            return DELAY_ONE;
        }
        if (star == Star.two)
        {
            return DELAY_TWO;
        }
        if (star == Star.three)
        {
            return DELAY_THREE;
        }
        return 0;
    }

    bool IsStarReceived(Progress progress)
    {
        // A star counts as received once the star count reaches its rank.
        if (star == Star.one)
        {
            return progress.CountOfStars(false) >= 1;
        }
        if (star == Star.two)
        {
            return progress.CountOfStars(false) >= 2;
        }
        if (star == Star.three)
        {
            return progress.CountOfStars(false) >= 3;
        }
        return false;
    }
}
