/*
 * Tuning asset for obstacles: movement speed, hit count, and a flag that makes obstacles reapply
 * these values every frame.
 */
using UnityEngine;

namespace Gameplay.DataGame
{
    [CreateAssetMenu(fileName = "DataObstacle", menuName = "DataGame/Obstacle")]
    public class DataObstacle : ScriptableObject
    {
        public bool isDirty;
        public float m_speed;
        public int m_damage;
    }
}
