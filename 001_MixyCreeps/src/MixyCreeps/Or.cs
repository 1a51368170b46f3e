namespace MixyCreeps
{
    public class Or : RandomnessOperator
    {
        public override void Activate()
        {
            base.Activate();

            children.WeightedRandom(children => children.Weight).Activate();
        }
    }
}
