/*
 * Obstacle that pops each bubble it touches until its damage runs out, then turns back, stops
 * colliding and hides after 1.5 seconds.
 */
using DG.Tweening;
using UnityEngine;

namespace Gameplay
{
    public class PlaneObstacle : AbstractObstacle
    {
        public override void InteractWithBubble(IBubble bubble)
        {
            if (damage <= 0) return;
            bubble.Explode();

            damage--;
            if (damage > 0) return;

            ReverseDirection();

            DOVirtual.DelayedCall(1.5f, () =>
            {
                gameObject.SetActive(false);
            });

            collider.enabled = false;
        }
    }

}
