/*
 * Declares no override, so Activate is only the inherited behavior.
 */
namespace MixyCreeps
{
    public class None : RandomnessOperator
    {
    }
}
