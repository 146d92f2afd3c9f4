// Stand-in for TouchKit (gesture recognizers): not the real library. TouchKit.instance is a component on its own
// DontDestroyOnLoad GameObject, made on first use (again after Host.Reset destroys it). Each frame it compares the
// host's single touch (UnityEngine.Host.Touch, null = none) with the last frame's and feeds the registered
// recognizers: began, moved, ended. Coordinates are screen pixels; runtimeScaleModifier stays (1, 1).
using System;
using System.Collections.Generic;
using UnityEngine;

public class TouchKit : MonoBehaviour
{
    private static TouchKit _instance;
    private readonly List<TKAbstractGestureRecognizer> recognizers = new List<TKAbstractGestureRecognizer>();
    private Vector2? last;

    public Vector2 runtimeScaleModifier { get; private set; } = new Vector2(1f, 1f);

    public static TouchKit instance
    {
        get
        {
            if (!_instance)
            {
                var holder = new GameObject("TouchKit");
                DontDestroyOnLoad(holder);
                _instance = holder.AddComponent<TouchKit>();
            }
            return _instance;
        }
    }

    public static void addGestureRecognizer(TKAbstractGestureRecognizer recognizer)
    {
        instance.recognizers.Add(recognizer);
    }

    public static void removeGestureRecognizer(TKAbstractGestureRecognizer recognizer)
    {
        if (_instance)
            _instance.recognizers.Remove(recognizer);
    }

    private void Update()
    {
        Vector2? now = Host.Touch;
        foreach (var recognizer in recognizers.ToArray())
        {
            if (now.HasValue && !last.HasValue)
                recognizer.touchBegan(now.Value);
            else if (now.HasValue && last.Value != now.Value)
                recognizer.touchMoved(now.Value);
            else if (!now.HasValue && last.HasValue)
                recognizer.touchEnded(last.Value);
        }
        last = now;
    }
}

public abstract class TKAbstractGestureRecognizer
{
    internal abstract void touchBegan(Vector2 position);
    internal abstract void touchMoved(Vector2 position);
    internal abstract void touchEnded(Vector2 position);
}

public struct TKRect
{
    public float x, y, width, height;

    public TKRect(float x, float y, float width, float height)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }

    internal bool Contains(Vector2 point, float padding)
    {
        return point.x >= x - padding && point.x <= x + width + padding && point.y >= y - padding && point.y <= y + height + padding;
    }
}

// Selected when a touch begins inside its rect; deselected/selected again as the touch leaves/re-enters it (the
// padding widening the rect meanwhile); touch-up-inside when the touch ends inside.
public class TKButtonRecognizer : TKAbstractGestureRecognizer
{
    public event Action<TKButtonRecognizer> onSelectedEvent;
    public event Action<TKButtonRecognizer> onDeselectedEvent;
    public event Action<TKButtonRecognizer> onTouchUpInsideEvent;

    private readonly TKRect rect;
    private readonly float touchPadding;
    private bool tracking, selected;

    public TKButtonRecognizer(TKRect defaultFrame, float touchPadding)
    {
        rect = defaultFrame;
        this.touchPadding = touchPadding;
    }

    internal override void touchBegan(Vector2 position)
    {
        if (!rect.Contains(position, 0f))
            return;
        tracking = selected = true;
        onSelectedEvent?.Invoke(this);
    }

    internal override void touchMoved(Vector2 position)
    {
        if (!tracking || selected == rect.Contains(position, touchPadding))
            return;
        selected = !selected;
        if (selected)
            onSelectedEvent?.Invoke(this);
        else
            onDeselectedEvent?.Invoke(this);
    }

    internal override void touchEnded(Vector2 position)
    {
        if (!tracking)
            return;
        tracking = false;
        if (selected)
            onTouchUpInsideEvent?.Invoke(this);
    }
}

// Recognized once the touch has moved minPanDistance from where it began; from then on each move raises
// gestureRecognizedEvent with deltaTranslation = the move since the last frame.
public class TKPanRecognizer : TKAbstractGestureRecognizer
{
    public event Action<TKPanRecognizer> gestureRecognizedEvent;
    public Vector2 deltaTranslation;

    private readonly float minPanDistance;
    private Vector2 start, previous;
    private bool tracking, panning;

    public TKPanRecognizer(float minPanDistance = 0.5f)
    {
        this.minPanDistance = minPanDistance;
    }

    internal override void touchBegan(Vector2 position)
    {
        tracking = true;
        panning = false;
        start = previous = position;
    }

    internal override void touchMoved(Vector2 position)
    {
        if (!tracking)
            return;
        deltaTranslation = position - previous;
        previous = position;
        panning = panning || Vector2.Distance(start, position) >= minPanDistance;
        if (panning)
            gestureRecognizedEvent?.Invoke(this);
    }

    internal override void touchEnded(Vector2 position)
    {
        tracking = false;
    }
}
