/*
 * Marker trigger whose event fires when a moving obstacle touches it, which also starts that
 * obstacle moving.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Gameplay
{
    public class ActiveObstacle : MonoBehaviour
    {
        public UnityEvent eventActive;
    }
}
