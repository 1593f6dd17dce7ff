using System;
using System.Windows.Forms;

namespace BRIVINIX
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMiembrosMain(Environment.UserName));
        }
    }
}
