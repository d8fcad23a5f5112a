/*
 * Obstacle that pops touching bubbles while its damage lasts. The final hit swaps to the death
 * visual, stops movement and collisions, and hides the bird a second later.
 */
using DG.Tweening;
using UnityEngine;

namespace Gameplay
{
    public class BirdObstacle : AbstractObstacle
    {
        [SerializeField]
        private GameObject m_birdIdle;
        [SerializeField]
        private GameObject m_birdDeath;

        public override void InteractWithBubble(IBubble bubble)
        {
            if (damage <= 0) return;
            bubble.Explode();

            // E.g. with damage 2, the first bubble is popped and damage drops to 1; the second is
            // popped and the bird dies.
            damage--;
            if (damage > 0) return;

            m_birdIdle.SetActive(false);
            m_birdDeath.SetActive(true);

            SetActiveMove(false);
            
            DOVirtual.DelayedCall(1, () =>
            {
                gameObject.SetActive(false);
            });
            
            collider.enabled = false;
        }
    }
}
