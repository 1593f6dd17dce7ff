using System;
using System.Windows.Forms;

namespace BRIVINIX
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // Under Mono, the web service call that a button makes on this thread can wait for a step that is
            // posted back to this same, blocked thread; without the WinForms context that step runs elsewhere.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMiembrosMain(Environment.UserName));
        }
    }
}
