/*
 * Base for moving obstacles. On Awake it loads speed and damage from a data asset and prepares
 * movement along a set direction, but leaves the obstacle stopped. Movement starts when its
 * trigger touches an object carrying ActiveObstacle, whose event fires at the same moment.
 * Touching a bubble passes that bubble to the subclass's InteractWithBubble.
 */
using Gameplay.DataGame;
using UnityEngine;

namespace Gameplay
{
    [RequireComponent(typeof(MoveableObject))]
    [RequireComponent(typeof(Rigidbody2D))]
    [RequireComponent(typeof(Collider2D))]
    public abstract class AbstractObstacle : MonoBehaviour, IObstacle
    {
        private MoveableObject m_moveableObject;
        [SerializeField]
        private Vector2 m_direction;
        [SerializeField]
        private DataObstacle m_dataObstacle;

        /// <summary>
        /// Per-instance hit counter copied from the asset, so subclasses can decrement it without
        /// changing the shared data.
        /// </summary>
        protected int damage;
        protected Collider2D collider;

        public abstract void InteractWithBubble(IBubble bubble);


        private void Awake()
        {
            m_moveableObject = GetComponent<MoveableObject>();
            this.collider = GetComponent<Collider2D>();

            OnUpdateData();
        }

        private void OnValidate()
        {
        }

        public void OnUpdateData()
        {
            m_moveableObject.SetUp(m_direction, m_dataObstacle.m_speed, false);
            damage = m_dataObstacle.m_damage;
        }

        public void SetActiveMove(bool active)
        {
            m_moveableObject.SetActive(active);
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.TryGetComponent<IBubble>(out var bubble))
            {
                InteractWithBubble(bubble);
            }
            if (other.TryGetComponent<ActiveObstacle>(out var active))
            {
                active.eventActive?.Invoke();
                SetActiveMove(true);
            }
        }

        protected void ReverseDirection()
        {
            m_moveableObject.SetUp(-m_direction, m_dataObstacle.m_speed, true);
        }

        private void Update()
        {
            // While the asset is flagged, this runs every frame, which also restores damage and
            // sets movement back to inactive.
            if (m_dataObstacle.isDirty)
            {
                OnUpdateData();
            }
        }
    }
}
