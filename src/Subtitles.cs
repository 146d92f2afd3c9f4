/*
 * Shows a list of localized subtitle lines in a Text field one after another, holding each for its
 * own time, then disables itself. Enabling sends the Text through the static onStateChanched
 * delegate. Disabling resets the index and timer, clears the text, fires onDone and sends the end
 * notice, so enabling again replays from the first line. Listeners such as SubtitlesObjectUpper
 * count these start and end calls.
 */
using UnityEngine;
using System.Collections.Generic;
using HeavyDutyInspector;
using UnityEngine.UI;
using Project.Template;
using UnityEngine.Events;
using I2.Loc;

[ExecuteInEditMode]
public class Subtitles : MonoBehaviour
{
    public delegate void OnStateChanged(bool active, Text text);

    public Text textField;
    public UnityEvent onDone;
    /// <summary>
    /// The delegate is static, so every listener hears every Subtitles instance.
    /// </summary>
    public static OnStateChanged onStateChanched;

    [ReorderableList(true)]
    public List<Subtitle> subtitles = new List<Subtitle>();

    private int index;
    private float triggerTime;

    void Awake()
    {
        if (textField == null)
        {
            this.LogError("Subtitles.textField == null");
        }
    }

    void OnEnable()
    {
        if (onStateChanched != null)
        {
            onStateChanched(true, textField);
        }
    }

    void Update()
    {
        if (IsNeedToShowNext())
        {
            ShowNext();
        }
    }

    bool IsNeedToShowNext()
    {
        // triggerTime starts at 0, so the first line shows on the first Update.
        return Time.time > triggerTime;
    }

    void ShowNext()
    {
        // Once the last line's time has passed, the next Update lands in the else branch and
        // disables the component.
        bool hasNext = index < subtitles.Count;
        if (hasNext)
        {
            Subtitle subtitle = subtitles[index++];
            triggerTime = Time.time + subtitle.time;
            string text = subtitle.localizedString.Text;
            textField.text = text;
            // A term without a translation gives null; the field is still set before the error is
            // logged, and index has already advanced, hence index - 1.
            if (text == null)
            {
                this.LogError("Subtitles[" + (index - 1) + "] has wrong key");
            }
        }
        else
        {
            Refresh();
        }
    }

    void Refresh()
    {
        enabled = false;
    }

    void OnDisable()
    {
        index = 0;
        triggerTime = 0;
        if (textField)
        {
            textField.text = string.Empty;
        }
        if (onDone != null)
        {
            onDone.Invoke();
        }
        if (onStateChanched != null)
        {
            onStateChanched(false, textField);
        }
    }
}
