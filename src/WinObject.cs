using Base.Singleton;
using Gameplay;
using UnityEngine;

/// <summary>
/// Any bubble touching this obstacle calls LevelController's win.
/// </summary>
public class WinObject : AbstractObstacle
{
    public override void InteractWithBubble(IBubble bubble)
    {
        LevelController.Instance.OnWin();
    }
}
