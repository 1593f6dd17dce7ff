/*
 * Reads two integers from the console, passes them to Class1.adding and prints its result.
 */
using System;
using add;

namespace brivinix
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.Write("Please enter first number: ");
            // Non-numeric text throws FormatException; a null line at end of input becomes 0.
            int a = Convert.ToInt32(Console.ReadLine());
            Console.Write("Please enter your second number: ");
            int b = Convert.ToInt32(Console.ReadLine());
            Console.WriteLine("");
            Console.Write(Class1.adding(a, b));
            Console.ReadKey();
        }
    }
}
