/*
 * Decorative tutorial bubble whose string is redrawn each frame between two fixed points. FlyUp
 * marks it as flown and sends it up to world height 15 while fading it out.
 */
using Base.Singleton;
using DG.Tweening;
using UnityEngine;

namespace Gameplay
{
    public class BubbleTutorial : MonoBehaviour
    {
        [SerializeField]
        private Transform m_headPoint;
        [SerializeField]
        private Transform m_endPoint;
        [SerializeField]
        private SpriteRenderer m_spriteRenderer;
        [SerializeField]
        private LineRenderer m_lineRenderer;

        public bool IsFloughtUp { get; private set; } = false;

        private void DrawPoint(int id, Vector3 pos)
        {
            m_lineRenderer.SetPosition(id, pos);
        }

        public void FlyUp()
        {
            IsFloughtUp = true;

            m_spriteRenderer.DOFade(0, 3f);
            // The move ends after 2 seconds and hides the object, so the 3-second fade is only
            // about two-thirds done when it disappears.
            transform.DOMoveY(15, 2f).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        }

        public void Update()
        {
            DrawPoint(0, m_headPoint.position);
            DrawPoint(1, m_endPoint.position);
        }
    }
}
