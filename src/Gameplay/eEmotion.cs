/*
 * Emotion keys used to look up the player's reaction sprites.
 */
namespace Gameplay
{
    public enum eEmotion
    {
        sad,
        happy1,
        happy2,
        happy3,
        idle1,
        idle2,
        idle3,
        wow
    }
}
