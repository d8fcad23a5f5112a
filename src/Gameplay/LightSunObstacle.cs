/*
 * Light beam drawn from this object toward a target, which flags the first bubble in its path as
 * lit; for BubbleNormal this starts the explosion countdown. Each frame it casts a ray on the
 * Bubble layer, shortens the drawn beam to the hit point, and moves the lit flag from the
 * previously hit bubble to the new one.
 */
using UnityEngine;

namespace Gameplay
{
    public class LightSunObstacle : MonoBehaviour, IObstacle
    {
        [SerializeField]
        private LineRenderer m_lineRenderer;
        [SerializeField]
        private Transform m_targetLight;
        [SerializeField]
        private float m_distance;

        private IBubble m_bubbleCollided;

        private void DrawLine()
        {
            DrawPoint(0, transform.position);
            DrawPoint(1, m_targetLight.position);
        }

        public void InteractWithBubble(IBubble bubble)
        {
            bubble.SetCollideLightSun(true);

        }

        public void OnUpdateData()
        {
        }

        private void DrawPoint(int id, Vector3 pos)
        {
            m_lineRenderer.SetPosition(id, pos);
        }

        private void Update()
        {
            DrawLine();
            var direction = m_targetLight.position - transform.position;

            var hit = Physics2D.Raycast(transform.position, direction, m_targetLight.localPosition.magnitude, LayerMask.GetMask("Bubble"));

            if (hit.collider == null)
            {
                m_bubbleCollided?.SetCollideLightSun(false);
                return;
            }

            var bubble = hit.collider.gameObject;

            if (bubble.TryGetComponent<IBubble>(out var bub))
            {
                // When the same bubble stays in the beam, its flag is cleared and set again in one
                // frame, so it ends up true. A hit without IBubble leaves the previous bubble
                // flagged.
                m_bubbleCollided?.SetCollideLightSun(false);
                m_bubbleCollided = bub;

                InteractWithBubble(bub);
                DrawPoint(1, hit.point);
            }
        }
    }

}
