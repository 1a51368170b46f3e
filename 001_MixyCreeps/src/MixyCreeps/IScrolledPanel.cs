/*
 * Callbacks a scrolled panel receives when it arrives and when it leaves.
 */
namespace MixyCreeps
{
    public interface IScrolledPanel
    {
        void OnArrived();
        void OnLeave();
    }
}
