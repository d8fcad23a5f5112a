/*
 * Once, on Awake, tints the sprite with a random ColorConfig colour.
 */
using UnityEngine;

public class RandomColor : MonoBehaviour
{
    [SerializeField] private SpriteRenderer spriteRenderer;

    private void Awake()
    {
        spriteRenderer.color = ColorConfig.GetRandomColor();
    }
}
