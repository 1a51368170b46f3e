/*
 * Contract for objects that can be told to explode, taking no arguments.
 */
namespace MixyCreeps
{
    public interface Explosive
    {
        void Explode();
    }
}
