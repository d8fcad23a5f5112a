/*
 * Trigger zone that flags bubbles as lit while they are inside it and clears the flag when they
 * leave; it uses the same flag as the light beam. For BubbleNormal, leaving pauses the countdown
 * without resetting the time already spent.
 */
using UnityEngine;

namespace Gameplay
{
    public class TriggerObstacle : MonoBehaviour
    {
        private IBubble m_bubbleCollided;

        public void InteractWithBubble(IBubble bubble)
        {
            bubble.SetCollideLightSun(true);
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.TryGetComponent<IBubble>(out var bubble))
            {
                InteractWithBubble(bubble);
            }
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            if (collision.TryGetComponent<IBubble>(out var bubble))
            {
                bubble.SetCollideLightSun(false);
            }
        }
    }
}
