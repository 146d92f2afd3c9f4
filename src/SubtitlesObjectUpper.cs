/*
 * Slides a UI element by bottomOffset while any Subtitles component is playing, and eases it back
 * afterwards. It counts start and end notices from the static Subtitles delegate, so overlapping
 * subtitle players keep it raised until all of them have finished.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class SubtitlesObjectUpper : MonoBehaviour
{
    public float speed = 1f;
    public float bottomOffset;
    private RectTransform rectTransform;
    private Vector2 anchoredPosition = Vector2.zero;
    private int active;
    private Vector2 startAnchoredPosition;

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        anchoredPosition = startAnchoredPosition = rectTransform.anchoredPosition;
    }

    void OnEnable()
    {
        Subtitles.onStateChanched += OnStateChanched;
    }

    void Update()
    {
        float deltaTimeSpeed = Time.deltaTime * speed;
        // With a count of 0 the target is the starting y; otherwise it is the starting y plus
        // bottomOffset.
        float target = startAnchoredPosition.y + (active > 0 ? bottomOffset : 0);
        // Each frame the Lerp covers a fraction of the remaining gap; with speed 1 at 60 fps that
        // is about 1/60, so the element eases in rather than moving at a constant rate.
        anchoredPosition.y = Mathf.Lerp(anchoredPosition.y, target, deltaTimeSpeed);
        if (anchoredPosition.y != rectTransform.anchoredPosition.y)
        {
            rectTransform.anchoredPosition = anchoredPosition;
        }
    }

    void OnStateChanched(bool active, Text text)
    {
        if (active)
        {
            this.active++;
        }
        else if (this.active > 0)
        {
            this.active--;
        }

    }

    void OnDisable()
    {
        Subtitles.onStateChanched -= OnStateChanched;
    }
}
