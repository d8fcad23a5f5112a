/*
 * A win popup that only logs on show and hide, leaving animation to PopupBase.
 */
using UnityEngine;

public class WinPopup : PopupBase
{
    protected override void OnShow()
    {
        Debug.Log("WinPopup shown");
    }

    protected override void OnHide()
    {
        Debug.Log("WinPopup hidden");
    }
}
