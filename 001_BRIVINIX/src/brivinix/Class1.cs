/*
 * Returns the sum of two ints. By default an overflowing sum wraps, so int.MaxValue + 1 gives
 * int.MinValue.
 */
namespace add
{
    public class Class1
    {
        public static int adding(int a, int b)
        {
            return a + b;
        }
    }
}
