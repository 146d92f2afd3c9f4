/*
 * While enabled, moves this object horizontally with a TouchKit pan gesture, never past
 * rightBorder, and restores its position when disabled.
 */
using UnityEngine;

public class TouchKitMover : MonoBehaviour
{
    public Transform rightBorder;

    public bool Pause { get; set; }

    Camera cameraMain;

    public Vector3 AdditionalOffset { get; set; }

    void Awake()
    {
        cameraMain = Camera.main;

        recognizer.gestureRecognizedEvent += (r) =>
        {
            if (!Pause)
            {
                // Converts pixels to world units for an orthographic camera. With size 5 on
                // 1920x1080 the view is 17.78 units wide, so a 192 pixel drag moves 1.78 units,
                // opposite to the finger.
                float height = cameraMain.orthographicSize * 2;
                float width = height * Screen.width / Screen.height;
                float delta = width * recognizer.deltaTranslation.x / Screen.width;
                delta = Mathf.Min(transform.position.x - delta, rightBorder.position.x);
                transform.position = new Vector3(delta, transform.position.y, transform.position.z);
            }
        };
    }

    void OnEnable()
    {
        // Saved before the offset is added, so OnDisable also undoes AdditionalOffset.
        startPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        transform.position += AdditionalOffset;
        TouchKit.addGestureRecognizer(recognizer);
    }

    void OnDisable()
    {
        TouchKit.removeGestureRecognizer(recognizer);
        transform.position = new Vector3(startPosition.x, startPosition.y, startPosition.z);
    }

    /// <summary>
    /// The field initializer runs before Awake, so the recognizer exists when Awake subscribes.
    /// </summary>
    TKPanRecognizer recognizer = new TKPanRecognizer(0.5f);
    Vector3 startPosition = Vector3.zero;

    public void SetPause(bool value)
    {
        Pause = value;
    }

    public void ClearAdditionalOffset()
    {
        AdditionalOffset = Vector3.zero;
    }
}
