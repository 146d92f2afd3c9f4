/*
 * Tweens the assigned material's color to targetColor whenever the animation runs. On disable it
 * stops the tween and, if revertColor is set, restores the color captured in OnEnable.
 */
using DG.Tweening;
using Project.Template;
using UnityEngine;

public class AmbientColor : AnimateObjects
{
    public Color targetColor;

    public Material material;

    private Color startColor;

    public float time = 1;

    public Ease easyType = Ease.InOutQuad;

    [Space] public bool revertColor = true;

    private void OnEnable()
    {
        startColor = material.color;
    }

    /// <summary>
    /// Skips the tween and logs an error when the component is disabled or inactive, because
    /// OnDisable would not be able to stop the tween or restore the color later.
    /// </summary>
    protected override void ExecuteAnimation()
    {
        if (!enabled || !gameObject.activeInHierarchy)
        {
            gameObject.LogError(typeof(AmbientColor).Name +
                                " must be enabled for executing animation");
            return;
        }

        base.ExecuteAnimation();

        material.DOColor(targetColor, time)
            .SetEase(easyType)
            .SetUpdate(!timeScaled);
    }

    private void OnDisable()
    {
        material.DOKill();
        if (revertColor)
        {
            material.color = startColor;
        }
    }
}
