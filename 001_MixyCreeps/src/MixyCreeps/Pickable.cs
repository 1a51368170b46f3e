/*
 * Contract for objects that can be picked up, taking no arguments.
 */
namespace MixyCreeps
{
    public interface Pickable
    {
        void PickUp();
    }
}
