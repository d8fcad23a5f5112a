/*
 * A revive popup whose show and hide hooks only log; PopupBase animates the panel.
 */
using UnityEngine;

public class RevivePopup : PopupBase
{
    protected override void OnShow()
    {
        Debug.Log("RevivePopup shown");
    }

    protected override void OnHide()
    {
        Debug.Log("RevivePopup hidden");
    }
}
