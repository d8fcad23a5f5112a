/*
 * Turns a drag on this object's collider into a steering value for the bubble controller, and
 * sends zero when the pointer is released.
 */
using UnityEngine;

namespace Gameplay
{
    public class InputController : MonoBehaviour
    {
        [SerializeField]
        private BubbleController m_bubbleController;
        [SerializeField]
        private float m_offsetTab;
        [SerializeField]
        private float m_scaleOffset;

        private void ExplodeBubble()
        {
            m_bubbleController.ExplodeRandom();
        }

        private Vector3 m_startDown;
        private float m_distanceDrag;

        private void OnMouseDown()
        {
            m_startDown = GetMouseWorldPos();
            m_distanceDrag = 0f;
        }

        private void OnMouseDrag()
        {
            var hitPos = GetMouseWorldPos();
            var distance = Vector3.Distance(hitPos, m_startDown);

            if (m_distanceDrag < m_offsetTab && m_distanceDrag < distance)
            {
                m_distanceDrag = distance;
            }

            // The value is the full distance from the press point, signed only by horizontal side.
            // E.g. from (0,0) to (-2,0) with m_scaleOffset 4 sends -0.5, while a mostly vertical
            // drag to (1,3) still sends about +0.79.
            if (hitPos.x < m_startDown.x)
            {
                distance *= -1;
            }

            m_bubbleController.SetDirection(distance / m_scaleOffset);
        }

        private void OnMouseUp()
        {
            m_bubbleController.SetDirection(0);
        }

        private Vector3 GetMouseWorldPos()
        {
            var mouse = Input.mousePosition;
            // Uses this object's screen depth so the pointer maps onto the plane it sits in.
            mouse.z = Camera.main.WorldToScreenPoint(transform.position).z;
            return Camera.main.ScreenToWorldPoint(mouse);
        }
    }
}
