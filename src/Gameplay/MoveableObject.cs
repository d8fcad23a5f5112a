/*
 * Moves its transform directly in a straight line at a set speed, either in Update or, when chosen
 * at setup, in FixedUpdate.
 */
using UnityEngine;

namespace Gameplay
{
    public class MoveableObject : MonoBehaviour
    {
        private bool m_active;
        private bool m_activeFixUpdate;
        private float m_speed;
        private Vector3 m_direction;

        private Transform m_transform;

        private void Awake()
        {
            m_transform = transform;
        }

        public void SetUp(Vector2 dir, float speed, bool active = true, bool activeFixUpdate = false)
        {
            // Speed is scaled by the direction's length and the direction is normalised, so
            // velocity equals dir times speed. E.g. dir (2,0) at speed 3 moves 6 units per second
            // along x, and a zero dir does not move.
            m_speed = speed * dir.magnitude;
            m_active = active;
            m_direction = dir.normalized;
            m_activeFixUpdate = activeFixUpdate;
        }

        public void SetActive(bool active)
        {
            m_active = active;
        }

        private void Update()
        {
            if (m_active && !m_activeFixUpdate)
            {
                m_transform.position += m_direction * m_speed * Time.deltaTime;
            }
        }

        private void FixedUpdate()
        {
            if (m_activeFixUpdate)
            {
                // Inside FixedUpdate, Time.deltaTime returns the fixed timestep.
                m_transform.position += m_direction * m_speed * Time.deltaTime;
            }
        }
    }
}
