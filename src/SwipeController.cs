/*
 * Moves a target sideways in steps through swipes, by touch or mouse. Every frame,
 * HandleSwipeInput records where a press starts and ends and calls DetectSwipeDirection on
 * release. A horizontal swipe shifts targetPosition by scaleOffset, and MoveObject eases the
 * target toward it.
 */
using UnityEngine;

public class SwipeController : MonoBehaviour
{
    [SerializeField] private float moveSpeed = 5f;
    [SerializeField] private float scaleOffset = 5f;

    [SerializeField] private Transform target;

    private Vector2 startTouchPosition;
    private Vector2 endTouchPosition;
    private Vector3 targetPosition;

    void Start()
    {
        targetPosition = target.position;
    }

    void Update()
    {
        HandleSwipeInput();
        MoveObject();
    }

    /// <summary>
    /// targetPosition is taken once in Start; each swipe adds to it, and MoveObject eases the
    /// target toward it.
    /// </summary>
    void HandleSwipeInput()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);

            switch (touch.phase)
            {
                case TouchPhase.Began:
                    startTouchPosition = touch.position;
                    break;
                case TouchPhase.Ended:
                    endTouchPosition = touch.position;
                    DetectSwipeDirection();
                    break;
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            startTouchPosition = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0))
        {
            endTouchPosition = Input.mousePosition;
            DetectSwipeDirection();
        }
    }

    void DetectSwipeDirection()
    {
        Vector2 swipeDelta = endTouchPosition - startTouchPosition;

        // Only swipes that are more horizontal than vertical count. A tap has a zero delta, so it
        // fails this test and is ignored. For example, a swipe from (100, 200) to (300, 250) has
        // dx 200 > dy 50 and moves right by scaleOffset.
        if (Mathf.Abs(swipeDelta.x) > Mathf.Abs(swipeDelta.y))
        {
            if (swipeDelta.x > 0)
            {
                targetPosition += Vector3.right * scaleOffset;
            }
            else
            {
                targetPosition += Vector3.left * scaleOffset;
            }
        }

    }

    void MoveObject()
    {
        // Each frame closes a Time.deltaTime * moveSpeed share of the gap. At 60 fps with
        // moveSpeed 5, that is about 8%.
        target.position = Vector3.Lerp(
            target.position,
            targetPosition,
            Time.deltaTime * moveSpeed
        );
    }
}
