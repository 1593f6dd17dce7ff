using System;
using System.Globalization;
using System.Runtime.ExceptionServices;
using System.Threading;
using PhoneHost;

namespace BRIVINIX.Tests
{
    static class Telefono
    {
        // Runs a test of app D on a thread of its own, the phone's UI thread, in the phone's culture.
        public static void Ejecutar(Action prueba)
        {
            Exception error = null;
            var hilo = new Thread(() =>
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                Phone.Start();
                try { prueba(); }
                catch (Exception e) { error = e; }
            });
            hilo.Start();
            hilo.Join();
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }
    }
}
