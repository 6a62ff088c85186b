/*
 * Extension methods that call each member of a multicast delegate in turn and fold the results
 * into one value. Predicate delegates fold with AND or OR through a shared combine helper. Float
 * and int delegates add their results together. A null delegate returns the fold's starting value.
 */
namespace ElleLia.Helpers
{
    public static class DelegateExtensions
    {
        public static bool InvokeAllMembers(this BoolDelegate p_delegate, BoolDelegateOperation p_operation = BoolDelegateOperation.And)
        {
            // The start value is the identity for the operation: true for AND and false for OR. A
            // null delegate therefore yields true under AND and false under OR.
            bool result = p_operation == BoolDelegateOperation.And;
            if (p_delegate == null)
            {
                return result;
            }

            // Each member is called separately so every result is seen; invoking the delegate
            // directly would return only the last member's value. Every member still runs after
            // the outcome is settled: under AND, results false then true give false, but both
            // members are called.
            foreach (BoolDelegate member in p_delegate.GetInvocationList())
            {
                result = Combine(result, member(), p_operation);
            }

            return result;
        }

        public static bool InvokeAllMembers<T>(this BoolDelegate<T> p_delegate, T p_arg, BoolDelegateOperation p_operation = BoolDelegateOperation.And)
        {
            bool result = p_operation == BoolDelegateOperation.And;
            if (p_delegate == null)
            {
                return result;
            }

            foreach (BoolDelegate<T> member in p_delegate.GetInvocationList())
            {
                result = Combine(result, member(p_arg), p_operation);
            }

            return result;
        }

        public static float InvokeAllMembers(this FloatDelegate p_delegate, MathDelegateOperation p_operation = MathDelegateOperation.SUM)
        {
            // Results are summed, and a null delegate gives 0. For example, members returning 1.5
            // and 2 give 3.5.
            float result = 0f;
            if (p_delegate == null)
            {
                return result;
            }

            foreach (FloatDelegate member in p_delegate.GetInvocationList())
            {
                result += member();
            }

            return result;
        }

        public static int InvokeAllMembers<T>(this IntDelegate<T> p_delegate, T p_arg, MathDelegateOperation p_operation = MathDelegateOperation.SUM)
        {
            int result = 0;
            if (p_delegate == null)
            {
                return result;
            }

            foreach (IntDelegate<T> member in p_delegate.GetInvocationList())
            {
                result += member(p_arg);
            }

            return result;
        }

        private static bool Combine(bool p_result, bool p_value, BoolDelegateOperation p_operation)
        {
            // Both values are already evaluated when this runs, so the short-circuit here never
            // skips a member call.
            return p_operation == BoolDelegateOperation.And ? p_result && p_value : p_result || p_value;
        }
    }
}
