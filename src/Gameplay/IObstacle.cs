/*
 * Contract for obstacles that act on a touching bubble and reload their tuning data.
 */
namespace Gameplay
{
    public interface IObstacle
    {
        void InteractWithBubble(IBubble bubble);
        void OnUpdateData();
    }
}
