/*
 * Routes win, lose and revive game events to PopupManager, each opening its serialized popup on
 * top of the stack and hiding the current one. ClosePopup returns to the previous popup.
 */
using Base.Singleton;

public class UIManager : Singleton<UIManager>
{
    public WinPopup winPopup;
    public LosePopup losePopup;
    public RevivePopup revivePopup;

    public void OnWin()
    {
        PopupManager.Instance.ShowPopup(winPopup);
    }

    public void OnLose()
    {
        PopupManager.Instance.ShowPopup(losePopup);
    }

    public void OnRevive()
    {
        PopupManager.Instance.ShowPopup(revivePopup);
    }

    public void ClosePopup()
    {
        PopupManager.Instance.CloseCurrentPopup();
    }

    protected override void OnAwake()
    {

    }
}
