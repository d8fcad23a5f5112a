/*
 * Playable bubble tied by a line to the player's connect point. It caps push force, pops itself
 * when tapped, and while flagged as lit it grows and counts down to an automatic explosion. Tap
 * detection uses the mouse callbacks on its collider, tracking how far the pointer strays between
 * press and release. Exploding plays a sound, raises OnExplode and deactivates the object.
 */
using Base.Singleton;
using Gameplay.DataGame;
using UnityEngine;

namespace Gameplay
{
    [RequireComponent(typeof(LineRenderer))]
    public class BubbleNormal : AbstractBubble
    {
        [SerializeField]
        private Transform m_headPoint;
        [SerializeField]
        private LineRenderer m_lineRenderer;

        [SerializeField]
        private DataSpriteBubble m_dataSpriteBubble;
        [SerializeField]
        private float m_maxForce;

        private bool m_countDownExplode;
        [SerializeField]
        private float m_timeCountDown = 3f;
        [SerializeField]
        private float m_speedScale = 3f;

        private Vector3 m_startPos;
        private float m_distance;

        public override void Explode()
        {
            SoundManager.Instance.PlaySFX("explosion");

            OnExplode?.Invoke();
            gameObject.SetActive(false);
        }

        public override void Collected()
        {
            OnCollect?.Invoke();
        }

        public override void OnPush(float force)
        {
            // Clamps the force to plus or minus m_maxForce while keeping its sign; e.g. with a cap
            // of 5, a force of -8 becomes -5.
            if (Mathf.Abs(force) > m_maxForce)
            {
                force = force > 0 ? m_maxForce : -m_maxForce;
            }

            base.OnPush(force);
        }

        public override void SetCollideLightSun(bool isCollided)
        {
            m_countDownExplode = isCollided;
        }

        private void DrawPoint(int id, Vector3 pos)
        {
            m_lineRenderer.SetPosition(id, pos);
        }

        protected override void OnAwake()
        {
            if (m_dataSpriteBubble == null) return;
            m_spriteRenderer.sprite = m_dataSpriteBubble.GetBubbleSprite();
        }

        private void OnMouseDown()
        {
            m_startPos = GetMouseWorldPos();
            m_distance = 0f;
        }

        private void OnMouseDrag()
        {
            var hitPos = GetMouseWorldPos();
            var distance = Vector3.Distance(hitPos, m_startPos);

            // Keeps the largest distance reached during the drag, so moving away and back still
            // counts as a drag.
            if (m_distance < distance)
            {
                m_distance = distance;
            }
        }

        private void OnMouseUp()
        {
            // Only a near-stationary press, under 0.25 world units of movement, counts as a tap
            // and pops the bubble.
            if (m_distance < 0.25f)
            {
                Explode();
            }
        }

        private Vector3 GetMouseWorldPos()
        {
            var mouse = Input.mousePosition;
            // Uses the bubble's own screen depth so the pointer maps onto the plane the bubble
            // sits in.
            mouse.z = Camera.main.WorldToScreenPoint(transform.position).z;
            return Camera.main.ScreenToWorldPoint(mouse);
        }

        protected override void OnUpdate()
        {
            DrawPoint(0, m_headPoint.position);
            DrawPoint(1, Human.Instance.ConnectPoint.position);

            if (!m_countDownExplode) return;
            m_timeCountDown -= Time.deltaTime;
            // With the default speed of 3, the scale grows by 3 per second, so a full 3-second
            // countdown adds 9 to each axis.
            transform.localScale += Vector3.one * m_speedScale * Time.deltaTime;

            if (m_timeCountDown <= 0)
            {
                this.Explode();
                m_countDownExplode = false;
            }
        }
    }
}
