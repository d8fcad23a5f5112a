using System.Collections.Generic;
using Gameplay;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Each time a bubble touches this obstacle, it turns off the listed objects and fires eventTheme.
/// It does this every time, not just once.
/// </summary>
public class TriggerTheme : AbstractObstacle
{

    [SerializeField] List<GameObject> objectDeactives = new List<GameObject>();

    public UnityEvent eventTheme;

    public override void InteractWithBubble(IBubble bubble)
    {
        foreach (var ob in objectDeactives)
        {
            ob.SetActive(false);
        }

        eventTheme?.Invoke();
    }
}
