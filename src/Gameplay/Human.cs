/*
 * Singleton for the player figure hanging from the bubbles. It tracks the attached bubbles, drifts
 * horizontally toward the bubble group each physics step, and shows happy or sad visuals as
 * bubbles are added or lost. Losing the last bubble makes it fall, stops the camera following it,
 * and shows the lose screen shortly after. Touching a bubble pickup asks the bubble controller to
 * spawn more.
 */
using System.Collections.Generic;
using Base.Singleton;
using DG.Tweening;
using Gameplay;
using UnityEngine;

namespace Gameplay
{
    public class Human : Singleton<Human>
    {
        [SerializeField]
        private Transform connectPoint;
        [SerializeField]
        private float followSpeed = 3;
        [SerializeField]
        private Transform bubbleCtr;
        [SerializeField]
        private Rigidbody2D rb;

        private List<IBubble> m_bubbles = new List<IBubble>();

        public List<IBubble> Bubbles { get { return m_bubbles; } set { m_bubbles = value; } }

        public PlayerVisual visualCtr;
        public Transform ConnectPoint { get { return connectPoint; } set { connectPoint = value; } }
        public BubbleController bubbleController;

        protected override void OnAwake()
        {

        }

        public void OnStartFly()
        {
            visualCtr.PlayAnim("idle");
        }

        public void AddBubble(int amount)
        {
            StartCoroutine(bubbleController.OnSpawn(amount));
        }

        public void AddBubble(IBubble bub)
        {
            Bubbles.Add(bub);
            visualCtr.OnHappy();
        }

        public void RemoveBubble(IBubble bub)
        {
            Bubbles.Remove(bub);
            if (Bubbles.Count == 0)
            {
                // Down 
                rb.gravityScale = 7;
                CameraFollow.Instance.player = null;
                // The true argument makes the 0.8-second delay ignore Time.timeScale.
                DOVirtual.DelayedCall(0.8f, () =>
                {
                    UIManager.Instance.OnLose();

                }, true);

            }
            visualCtr.OnSad();

        }

        private void FixedUpdate()
        {
            // Moves a fixed fraction of the gap each step: with followSpeed 3 and a 0.02-second
            // step, that is 6% of the x distance. z is pinned to 0 and y is left to physics.
            var xlerp = Mathf.Lerp(transform.position.x, bubbleCtr.position.x, followSpeed * Time.deltaTime);
            transform.position = new Vector3(xlerp, transform.position.y, 0);
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.TryGetComponent<BubbleAdd>(out var bub))
            {
                bub.InteractWithBubble(null);
            }
        }
    }
}
