using UnityEngine;
using DG.Tweening;

public abstract class PopupBase : MonoBehaviour
{
    [SerializeField] private Transform m_panel;
    
    protected abstract void OnShow();
    protected abstract void OnHide();

    public virtual void Show()
    {
        // A shrink still running from Hide is killed, so it cannot deactivate the popup. Scale is
        // reset before activating so the popup never draws a frame at full size; it then grows from
        // 0.2 to 1 over half a second.
        m_panel.DOKill();
        m_panel.localScale = Vector3.one * 0.2f;
        gameObject.SetActive(true);
        m_panel.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutCubic);
        OnShow();
    }

    public virtual void Hide()
    {
        // OnHide runs while the object is still active; it is deactivated once it has shrunk.
        OnHide();
        m_panel.DOScale(Vector3.one * 0.2f, 0.5f).SetEase(Ease.InCubic).OnComplete(() => gameObject.SetActive(false));
    }
}
