/*
 * Base for bubble components. Awake caches the required collider, body and sprite renderer, then
 * calls the subclass hook. Each frame it can reapply physics values from a shared data asset
 * before running the subclass update. Spawning reparents the bubble and pops it in with a scale
 * tween, and pushing adds a horizontal force. Subclasses supply the explode, collect and per-frame
 * behaviour and raise the OnExplode and OnCollect callbacks.
 */
using DG.Tweening;
using Gameplay.DataGame;
using System;
using UnityEngine;

namespace Gameplay
{
    [RequireComponent(typeof(CircleCollider2D))]
    [RequireComponent(typeof(Rigidbody2D))]
    [RequireComponent(typeof(SpriteRenderer))]
    public abstract class AbstractBubble : MonoBehaviour, IBubble, IPhysicObject
    {
        protected CircleCollider2D m_collider2D;
        protected Rigidbody2D m_rigidbody2D;
        protected SpriteRenderer m_spriteRenderer;
        private Transform m_transform;
        [SerializeField]
        private DataPhysicObject m_dataPhysicObject;

        public abstract void Explode();
        public abstract void Collected();

        protected abstract void OnAwake();
        protected abstract void OnUpdate();

        /// <summary>
        /// Components are cached before OnAwake so subclass setup can use them. Mass and gravity
        /// are not applied here, so the Rigidbody2D keeps its own values until the data asset is
        /// flagged.
        /// </summary>
        private void Awake()
        {
            m_collider2D = GetComponent<CircleCollider2D>();
            m_rigidbody2D = GetComponent<Rigidbody2D>();
            m_spriteRenderer = GetComponent<SpriteRenderer>();
            m_transform = transform;

            OnAwake();
        }

        public virtual void OnPush(float force)
        {
            m_rigidbody2D.AddForce(new Vector2(force, 0));
        }

        public Transform OnSpawn(Transform parent, Vector3 position)
        {
            transform.SetParent(parent);
            transform.localPosition = position;

            var localScale = transform.localScale;
            // The original scale is read first so the tween can grow back to it; e.g. a scale of 1
            // jumps to 0.2 and returns to 1 over 0.1 seconds.
            transform.localScale = Vector3.one * 0.2f;

            transform.DOScale(localScale, 0.1f);

            return transform;
        }

        public virtual void SetCollideLightSun(bool isCollided)
        {

        }

        private void Update()
        {
            // Nothing shown clears this flag, so while it is set the mass and gravity are
            // reapplied every frame.
            if (m_dataPhysicObject.isDirty)
            {
                OnUpdateData();
            }

            OnUpdate();
        }

        public void OnUpdateData()
        {
            m_rigidbody2D.mass = m_dataPhysicObject.mass;
            m_rigidbody2D.gravityScale = m_dataPhysicObject.gravityScale;
        }

        public Action OnExplode { get; set; }
        public Action OnCollect { get; set; }
    }
}
