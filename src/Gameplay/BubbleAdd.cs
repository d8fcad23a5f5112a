/*
 * Pickup that shows "+N" and, when touched, asks the player to spawn N bubbles and then
 * deactivates. The bubble argument is ignored, which is why Human can pass null.
 */
using Base.Singleton;
using TMPro;
using UnityEngine;

namespace Gameplay
{
    public class BubbleAdd : AbstractObstacle
    {
        [SerializeField]
        private int m_bubbleAmount;
        [SerializeField]
        private TextMeshProUGUI m_textAmount;

        private void Awake()
        {
            m_textAmount.text = $"+{m_bubbleAmount}";
        }

        public override void InteractWithBubble(IBubble bubble)
        {
            Human.Instance.AddBubble(m_bubbleAmount);
            this.gameObject.SetActive(false);
        }
    }
}
