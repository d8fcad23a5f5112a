/*
 * Extension helpers that set alpha on colours, UI elements, sprites and whole sprite hierarchies,
 * either at once or by DOTween.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public static class FadeExtensions
{
    /// <summary>
    /// Color is a struct, so this changes the alpha on a copy and returns it. That is why each
    /// overload below assigns the result back.
    /// </summary>
    public static Color Fade(this Color color, float alpha)
    {
        color.a = alpha;
        return color;
    }

    public static void Fade(this CanvasGroup canvasGroup, float alpha)
    {
        canvasGroup.alpha = alpha;
    }

    public static void Fade(this Image image, float alpha)
    {
        image.color = image.color.Fade(alpha);
    }

    public static void Fade(this TextMeshProUGUI text, float alpha)
    {
        text.color = text.color.Fade(alpha);
    }

    public static void Fade(this SpriteRenderer renderer, float alpha)
    {
        renderer.color = renderer.color.Fade(alpha);
    }

    /// <summary>
    /// Recurses into every child, so sprites at any depth take the alpha. Objects without a
    /// SpriteRenderer are just passed through.
    /// </summary>
    public static void FadeAll(this GameObject obj, float alpha)
    {
        var sprRenderer = obj.GetComponent<SpriteRenderer>();
        if (sprRenderer)
            sprRenderer.color = sprRenderer.color.Fade(alpha);

        foreach (Transform item in obj.transform)
            item.gameObject.FadeAll(alpha);
    }

    public static void DOFade(this GameObject obj, float alpha, float duration = 0, float delay = 0)
    {
        var sprRenderer = obj.GetComponent<SpriteRenderer>();

        if (sprRenderer != null)
        {
            // Kills earlier tweens on this renderer, so two fades never fight. Children get the
            // same duration and delay through recursion.
            sprRenderer.DOKill();
            sprRenderer.DOFade(alpha, duration).SetDelay(delay);
        }

        foreach (Transform item in obj.transform)
        {
            item.gameObject.DOFade(alpha, duration, delay);
        }
    }
}
