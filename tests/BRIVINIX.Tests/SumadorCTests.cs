/*
 * Runs the add assembly's entry point with 7 and 35 on standard input and expects the captured
 * output to end with their sum, 42.
 */
using System;
using System.IO;
using Xunit;

namespace BRIVINIX.Tests
{
    public class SumadorCTests
    {
        [Fact]
        public void SumaLosDosNumerosEscritos()
        {
            var salida = new StringWriter();
            Console.SetIn(new StringReader("7\n35\n"));
            Console.SetOut(salida);
            try
            {
                typeof(add.Class1).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            }
            catch (System.Reflection.TargetInvocationException e) when (e.InnerException is InvalidOperationException)
            {
                // Console.ReadKey has no console to wait on here.
            }
            // Carriage returns are removed so the check holds with either line ending.
            Assert.EndsWith("\n42", salida.ToString().Replace("\r", ""));
        }
    }
}
