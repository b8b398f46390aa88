/*
 * Supplies the six comparisons that the behaviour tree's value comparer needs for
 * BumperCar.ECarState, using C#'s built-in enum operators on the two arguments.
 */
namespace behaviac
{
    /// <summary>
    /// Lets the behaviour tree compare ECarState values (registered by BehaviorLoaderImplement).
    /// </summary>
    public class CompareValue_BumperCar_ECarState : ICompareValue<BumperCar.ECarState>
    {
        public override bool Equal(BumperCar.ECarState lhs, BumperCar.ECarState rhs)
        {
            return lhs == rhs;
        }

        public override bool NotEqual(BumperCar.ECarState lhs, BumperCar.ECarState rhs)
        {
            return lhs != rhs;
        }

        /// <summary>
        /// Ordering compares the underlying integer values of the enum members, so renumbering
        /// ECarState changes what Greater and Less report.
        /// </summary>
        public override bool Greater(BumperCar.ECarState lhs, BumperCar.ECarState rhs)
        {
            return lhs > rhs;
        }

        public override bool GreaterEqual(BumperCar.ECarState lhs, BumperCar.ECarState rhs)
        {
            return lhs >= rhs;
        }

        public override bool Less(BumperCar.ECarState lhs, BumperCar.ECarState rhs)
        {
            return lhs < rhs;
        }

        public override bool LessEqual(BumperCar.ECarState lhs, BumperCar.ECarState rhs)
        {
            return lhs <= rhs;
        }
    }
}
