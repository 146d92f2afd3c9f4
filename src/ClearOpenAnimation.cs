/*
 * Plays an opening effect. The camera's orthographic size tweens from the from value back to the
 * size it had when Invoke was called, while each listed object scales from zero to one after
 * objectsDelay seconds.
 */
using DG.Tweening;
using UnityEngine;

public class ClearOpenAnimation : MonoBehaviour
{
    [Space] public Camera camera;
    public float cameraAnimTime;
    public float from;
    public Ease cameraInterpolation = Ease.OutQuad;
    [HeavyDutyInspector.ReorderableArray]
    [Space] public Transform[] scaleObjects;
    public float scaleObjectsAnimTime;
    public float objectsDelay = 4f;
    public Ease objectsInterpolation = Ease.OutBack;

    public void Invoke()
    {
        foreach (Transform scaleObject in scaleObjects)
        {
            scaleObject.transform.localScale = Vector3.zero;
        }

        // The end value is read once, when Invoke runs: with size 5 and from 10, the camera zooms
        // in from 10 to 5.
        DOTween.To(() => from, x => camera.orthographicSize = x, camera.orthographicSize, cameraAnimTime).SetEase(cameraInterpolation);

        foreach (Transform scaleObject in scaleObjects)
        {
            scaleObject.DOScale(1f, scaleObjectsAnimTime).SetDelay(objectsDelay).SetEase(objectsInterpolation);
        }
    }
}
