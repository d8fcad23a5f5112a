/*
 * Spawns bubbles from a pool and lets them lift the player, changing the gravityScale of the
 * inherited m_rigidbody2D as bubbles arrive, get collected or explode. OnStartSpawn starts the
 * OnSpawn coroutine, and OnMove freezes or frees the body. SetDirection steers the group sideways,
 * and OnUpdate keeps it on screen. Bubbles already in Human.Instance.Bubbles are subscribed in
 * OnAwake, and new ones are subscribed in OnSpawn.
 */
using Base.Singleton;
using Gameplay;
using System.Collections;
using System.Collections.Generic;
using ToolBox.Pools;
using UnityEngine;

public class BubbleController : AbstractBubble
{
    [SerializeField] GameObject m_bubblePrefab;
    [SerializeField] GameObject m_explosionPrefab;
    [SerializeField] Transform m_bubblesParent;
    [SerializeField] Vector2 m_bubblesOffset;
    [SerializeField] MoveableObject m_moveableObject;
    /// <summary>
    /// Added once per spawned or collected bubble and taken off once per explosion. With -0.1, ten
    /// spawned bubbles lower gravityScale by 1.
    /// </summary>
    [SerializeField] float m_gravityScale = -0.1f;
    [SerializeField] int m_numberBubbles = 10;

    [SerializeField] float m_scaleForceToChild;

    public Camera mainCamera;

    protected override void OnAwake()
    {
        mainCamera = Camera.main;

        foreach (var bubble in Human.Instance.Bubbles)
        {
            bubble.OnExplode += Explode;
            bubble.OnCollect += Collected;
        }

        m_moveableObject.SetUp(Vector2.zero, 0f, true, false);
    }

    public void OnStartSpawn()
    {
        StartCoroutine(OnSpawn(m_numberBubbles));
    }

    public void OnMove(bool isMove)
    {
        // Setting isKinematic true stops physics from moving the body, which freezes the group.
        m_rigidbody2D.isKinematic = !isMove;
    }

    protected override void OnUpdate()
    {
        // Clamps x between the left and right screen edges in world space, inset by padding on
        // each side. y is left to physics.
        Vector3 clamp = this.transform.position;

        float minX = mainCamera.ScreenToWorldPoint(new Vector3(0, 0, mainCamera.nearClipPlane)).x + padding;
        float maxX = mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, 0, mainCamera.nearClipPlane)).x - padding;

        clamp.x = Mathf.Clamp(clamp.x, minX, maxX);
        this.transform.position = clamp;
    }

    public IEnumerator OnSpawn(int count)
    {
        while (count > 0)
        {
            yield return new WaitForSeconds(.2f);
            SoundManager.Instance.PlaySFX("spawn");

            var bubble = PoolHelper.Reuse(m_bubblePrefab).GetComponent<IBubble>();
            // x is random in 0..m_bubblesOffset.x and y in 1..m_bubblesOffset.y + 1. The returned
            // transform later places the explosion effect.
            var trans = bubble.OnSpawn(m_bubblesParent, new Vector2(Random.Range(0f, m_bubblesOffset.x), Random.Range(0f, m_bubblesOffset.y) + 1));
            bubble.OnExplode += Explode;
            // Removing the bubble from Human's list keeps ExplodeRandom and SetDirection from
            // reaching it after it explodes.
            bubble.OnExplode += () =>
            {
                Human.Instance.RemoveBubble(bubble);
                OnExplode(trans);
            };

            bubble.OnCollect += Collected;

            Human.Instance.AddBubble(bubble);
            SpeedUp();

            count--;
        }
    }

    public override void Collected()
    {
        SpeedUp();
    }

    void SpeedUp()
    {
        m_rigidbody2D.gravityScale += m_gravityScale;
    }

    public void SetDirection(float speed)
    {
        // Bubbles get pushed with speed / m_scaleForceToChild, and this happens even when speed is
        // 0.
        foreach (var bubble in Human.Instance.Bubbles)
        {
            bubble.OnPush(speed / m_scaleForceToChild);
        }

        if (speed == 0)
        {
            m_moveableObject.SetUp(Vector2.zero, 0f, true, false);
            return;
        }

        // The direction is the sign of speed and the magnitude is its absolute value. For example,
        // speed -3 gives direction (-1, 0) at 3.
        m_moveableObject.SetUp(new Vector2(speed / Mathf.Abs(speed), 0), Mathf.Abs(speed), true, true);
    }

    public void ExplodeRandom()
    {
        if (Human.Instance.Bubbles.Count <= 0)
            return;

        // The int Random.Range excludes Count, so any list index can be picked.
        var rand = Random.Range(0, Human.Instance.Bubbles.Count);
        Human.Instance.Bubbles[rand].Explode();
    }

    void OnExplode(Transform target)
    {
        PoolHelper.Reuse(m_explosionPrefab).transform.position = target.position;
    }

    public override void Explode()
    {
        SpeedDown();
    }

    void SpeedDown()
    {
        m_rigidbody2D.gravityScale -= m_gravityScale;
    }

    public float padding = 0.5f;
}
