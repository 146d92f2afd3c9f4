/*
 * Animates a path point appearing. After delay, iTween blends its sprite colour from the disabled
 * gray to the enabled white, and each update scales the point by how far the colour has moved.
 */
using UnityEngine;

public class LevelPointPathiTween : MonoBehaviour
{
    public static float TIME = 0.25f;

    public static Color PATH_DISABLED_COLOR = Color.gray;
    public static Color PATH_ENABLED_COLOR = Color.white;

    public float delay;

    private SpriteRenderer spriteRenderer;
    private Vector3 originalScale;
    
    private void Start()
    {
        originalScale = transform.localScale;
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();

        spriteRenderer.color = PATH_DISABLED_COLOR;

        // iTween calls OnUpdateColor by name with each tweened colour.
        iTween.ValueTo(gameObject, iTween.Hash("from", PATH_DISABLED_COLOR, "to", PATH_ENABLED_COLOR, "time", TIME, "delay", delay, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "OnUpdateColor"));
    }

    private void OnUpdateColor(Color value)
    {
        // Turns the colour into a fraction from 0 to 1 by grayscale. Gray (0.5) to white (1) gives
        // steps 0.5, so a value with grayscale 0.75 gives half the original scale.
        float steps = PATH_ENABLED_COLOR.grayscale - PATH_DISABLED_COLOR.grayscale;
        float currentStep = (value.grayscale - PATH_DISABLED_COLOR.grayscale) / steps;

        transform.localScale = originalScale * currentStep;
        spriteRenderer.color = value;
    }
}
