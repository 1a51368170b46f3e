/*
 * Activates itself, then exactly one child, picked by WeightedRandom over each child's Weight.
 */
namespace MixyCreeps
{
    public class Or : RandomnessOperator
    {
        public override void Activate()
        {
            base.Activate();

            children.WeightedRandom(child => child.Weight).Activate();
        }
    }
}
