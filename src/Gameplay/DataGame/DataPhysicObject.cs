/*
 * Physics tuning asset for bubbles. While isDirty is set, bubbles copy the mass and gravity scale
 * onto their Rigidbody2D each frame.
 */
using UnityEngine;

namespace Gameplay.DataGame
{
    [CreateAssetMenu(fileName = "DataPhysicObject", menuName = "DataGame/Create Data Physic Object")]
    public class DataPhysicObject : ScriptableObject
    {
        public bool isDirty;
        public float mass;
        public float gravityScale;
    }
}
