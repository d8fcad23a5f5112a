/*
 * A lose popup whose button reloads the active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LosePopup : PopupBase
{
    [SerializeField] Button m_button;

    private void Awake()
    {
        // Clears any listeners set in the Inspector, so the reload handler is the button's only
        // one.
        m_button.onClick.RemoveAllListeners();
        m_button.onClick.AddListener(() =>
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            OnHide();
        });
    }

    protected override void OnShow()
    {

    }

    protected override void OnHide()
    {
        Debug.Log("LosePopup hidden");
    }
}
