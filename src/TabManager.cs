/*
 * Switches between tab pages. tabs, onTabSelecteds, onTabIdles and blocks are parallel arrays
 * indexed by tab. Selecting a tab plays every idle animation, then the chosen tab's selected
 * animation. The old block slides out while the new one slides in from the side in the direction
 * of travel, using DOTween tweens on unscaled time. selected holds the current index.
 */
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;
using DG.Tweening;

public class TabManager : MonoBehaviour
{
    [ReorderableArray(true)]
    public Button[] tabs;

    [ReorderableArray(true)]
    public AnimateObjects[] onTabSelecteds;

    [ReorderableArray(true)]
    public AnimateObjects[] onTabIdles;

    [ReorderableArray(true)]
    public RectTransform[] blocks;

    public int selected = 0;

    public float animationDuration = 1f;

    void Start()
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            // A per-iteration copy, so each listener captures its own index and not the shared
            // loop variable.
            var index = i;
            tabs[i].onClick.AddListener(() => OnTabClick(index));
        }

        Select(selected);
    }

    void OnTabClick(int index)
    {
        Select(index);
    }

    void Select(int index)
    {
        DeselectAll();

        blocks[index].gameObject.SetActive(true);
        onTabSelecteds[index].Animate();

        // On the first Select from Start, index equals selected, so no slide runs and the block is
        // only shown.
        if (index != selected)
        {
            // The old block is kept active so that its slide-out can be seen.
            blocks[selected].gameObject.SetActive(true);

            var width = blocks[index].rect.width;
            // Moving to a higher index, the old block exits to -width and the new one jumps to
            // +width, then slides to 0; for width 800 the new block goes from 800 to 0. A lower
            // index mirrors this.
            var next = index > selected;
            if (next)
            {
                blocks[selected].DOAnchorPosX(-width, animationDuration).SetEase(Ease.InOutQuad).SetUpdate(true);
                // Complete() ends the zero-length jump at once, which fires OnComplete and starts
                // the real slide.
                blocks[index].DOAnchorPosX(width, 0).SetUpdate(true).OnComplete(() =>
                {
                    blocks[index].DOAnchorPosX(0, animationDuration).SetEase(Ease.InOutQuad).SetUpdate(true);
                }).Complete();
            }
            else
            {
                blocks[selected].DOAnchorPosX(width, animationDuration).SetEase(Ease.InOutQuad).SetUpdate(true);
                blocks[index].DOAnchorPosX(-width, 0).SetUpdate(true).OnComplete(() =>
                {
                    blocks[index].DOAnchorPosX(0, animationDuration).SetEase(Ease.InOutQuad).SetUpdate(true);
                }).Complete();
            }
        }

        selected = index;
    }

    void DeselectAll()
    {
        // The loop runs to tabs.Length, so onTabIdles needs at least that many entries.
        for (int i = 0; i < tabs.Length; i++)
        {
            onTabIdles[i].Animate();
        }
    }

    public void Reset()
    {
        DeselectAll();
        Select(0);
    }
}
