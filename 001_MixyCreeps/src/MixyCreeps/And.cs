/*
 * Activates itself through the base class, then activates every child in array order.
 */
namespace MixyCreeps
{
    public class And : RandomnessOperator
    {
        public override void Activate()
        {
            base.Activate();

            foreach (RandomnessOperator child in children)
            {
                child.Activate();
            }
        }
    }
}
