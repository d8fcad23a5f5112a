/*
 * Contract for objects that copy tuning values from a data asset onto their physics.
 */
namespace Gameplay
{
    public interface IPhysicObject
    {
        void OnUpdateData();
    }
}
