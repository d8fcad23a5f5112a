/*
 * Asset holding candidate bubble sprites, one of which is picked at random for each bubble.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Gameplay.DataGame
{
    [CreateAssetMenu(fileName = "DataSpriteBubble", menuName = "DataGame/DataSpriteBubble")]
    public class DataSpriteBubble : ScriptableObject
    {
        public List<Sprite> bubbleSprite = new List<Sprite>();

        public Sprite GetBubbleSprite()
        {
            // Integer Random.Range excludes the upper bound, so any index from 0 to Count-1 can
            // come up; an empty list makes the index invalid.
            return bubbleSprite[Random.Range(0, bubbleSprite.Count)];
        }
    }
}
