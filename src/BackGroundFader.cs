/*
 * Tweens the main camera's colour to the theme at the given index of themeList over 0.5 seconds.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class BackGroundFader : MonoBehaviour
{
    [SerializeField] private List<Color> themeList = new List<Color>();

    public void DoChangeTheme(int theme)
    {
        Camera.main.DOColor(themeList[theme], .5f);
    }
}
