/*
 * Counts a Text from the number it currently shows to a target over `time` seconds of unscaled
 * time. Animate parses the displayed text, without prefix, postfix, plus signs and spaces, as the
 * start value. Update then lerps towards the target each frame and redraws with prefix and
 * postfix.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Globalization;

[RequireComponent(typeof(Text))]
public class TextNumberAnimator : MonoBehaviour
{
    public float time = 1;
    public string prefix = string.Empty;
    public string postfix = string.Empty;

    private Text text;
    private float from;
    private float target;
    private float current;
    private float startTime;

    string CleanCurrentText()
    {
        var currentText = text.text;
        if (!string.IsNullOrEmpty(prefix))
        {
            currentText = currentText.Replace(prefix, string.Empty);
        }
        if (!string.IsNullOrEmpty(postfix))
        {
            currentText = currentText.Replace(postfix, string.Empty);
        }
        // "+" and spaces are stripped even when no prefix is set.
        currentText = currentText.Replace("+", string.Empty);
        currentText = currentText.Replace(" ", string.Empty);
        return currentText;
    }

    public void Animate(float to)
    {
        if (text == null)
        {
            text = GetComponent<Text>();
        }
        startTime = Time.unscaledTime;
        if (string.IsNullOrEmpty(text.text))
        {
            // Empty text is seeded with a formatted zero so that there is something to parse.
            text.text = string.Empty + prefix + TextUtils.Coins(0) + postfix;
        }
        // Parsed with the invariant culture, so the cleaned text must be a plain number in that
        // format.
        this.current = float.Parse(CleanCurrentText(), CultureInfo.InvariantCulture);
        this.from = current;
        this.target = to;
    }

    void Update()
    {
        if (this.current != this.target)
        {
            // Lerp clamps t at 1, so current reaches target and redrawing stops; counting from 0
            // to 100 with time 1, current is 50 after 0.5 s.
            this.current = Mathf.Lerp(from, target, (Time.unscaledTime - startTime) / time);
            // The cast truncates, so 49.7 shows as 49.
            text.text = string.Empty + prefix + TextUtils.Coins((int) this.current) + postfix;
        }
    }
}
