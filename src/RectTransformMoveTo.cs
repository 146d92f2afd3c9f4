/*
 * Reparents this RectTransform under another one, at Start when `to` is set.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class RectTransformMoveTo : MonoBehaviour
{
    public RectTransform to;

    void Start()
    {
        if (to != null)
        {
            MoveTo(to);
        }
    }

    public void MoveTo(RectTransform to)
    {
        var rectTransform = GetComponent<RectTransform>();
        var anchoredPosition = rectTransform.anchoredPosition;
        // SetParent keeps the world position and so changes anchoredPosition; restoring the old
        // value keeps the local offset instead.
        rectTransform.SetParent(to);
        rectTransform.anchoredPosition = anchoredPosition;
    }
}
