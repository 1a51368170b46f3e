/*
 * Marks the items that end the run when the creature touches them (a closed door, mines, spikes,
 * explosions); the collision policies test `item is Hazard`.
 */
namespace MixyCreeps
{
    public interface Hazard
    {
    }
}
