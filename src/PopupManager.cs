/*
 * Keeps open popups on a stack so only the top one is visible. Opening one hides the current top,
 * and closing the top brings back the popup beneath.
 */
using Base.Singleton;
using UnityEngine;
using System.Collections.Generic;

public class PopupManager : Singleton<PopupManager>
{
    private Stack<PopupBase> popupStack = new Stack<PopupBase>();

    protected override void OnAwake()
    {

    }

    public void ShowPopup(PopupBase popup)
    {
        if (popupStack.Count > 0)
        {
            popupStack.Peek().Hide();
        }

        popupStack.Push(popup);
        popup.Show();
    }

    public void CloseCurrentPopup()
    {
        if (popupStack.Count > 0)
        {
            popupStack.Pop().Hide();
            if (popupStack.Count > 0)
            {
                // Re-showing replays the popup's grow-from-0.2 animation and its OnShow hook.
                popupStack.Peek().Show();
            }
        }
    }
}
