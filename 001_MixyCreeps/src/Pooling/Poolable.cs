/*
 * Hooks for an object when it is obtained from or freed to a pool, plus Erase.
 */
namespace Pooling
{
    public interface Poolable
    {
        void OnObtain();
        void OnFree();
        void Erase();
    }
}
