/*
 * Makes the camera follow the player vertically only. x and z stay fixed. Each LateUpdate moves
 * the camera smoothSpeed of the remaining distance toward the player's y, which is 12.5% at the
 * default. LateUpdate runs after Update, so the player has already moved by then.
 */
using UnityEngine;
using Base.Singleton;

public class CameraFollow : Singleton<CameraFollow>
{
    public Transform player;
    public float smoothSpeed = 0.125f;
    public float upperThreshold = 0.6666667f;
    public float lowerThreshold = 0.33333334f;

    Camera cam;

    void Start()
    {
        cam = Camera.main;
    }

    void LateUpdate()
    {
        if (player == null)
            return;

        Vector3 viewportPos = cam.WorldToViewportPoint(player.position);

        Vector3 targetPos = new Vector3(transform.position.x, player.position.y, transform.position.z);

        transform.position = Vector3.Lerp(transform.position, targetPos, smoothSpeed);
    }
}
