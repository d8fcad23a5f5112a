/*
 * Asset mapping each emotion to a sprite. The Odin base class lets the dictionary be edited in the
 * inspector.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
    [CreateAssetMenu(fileName = "MouseReact")]
    public class PlayerReactor : SerializedScriptableObject
    {
        public Dictionary<eEmotion, Sprite> mouseReact = new Dictionary<eEmotion, Sprite>();

        public Sprite GetReact(eEmotion emotion)
        {
            // Throws KeyNotFoundException for an emotion with no sprite assigned.
            return mouseReact[emotion];
        }
    }
}
