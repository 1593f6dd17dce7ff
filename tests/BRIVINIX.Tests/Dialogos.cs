using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace BRIVINIX.Tests
{
    // Answers the modal dialogs that a button opens: the folder dialog gets the given folder, a message box
    // gets the given answer, and each message's text is kept; the filter dialog, while it is shown, gets what
    // Filtro does in it (once).
    sealed class Dialogos : IDisposable
    {
        public readonly List<string> Mensajes = new List<string>();
        public Action<frmMiembrosFiltro> Filtro;
        private readonly Timer timer = new Timer { Interval = 50 };
        private const BindingFlags Privado = BindingFlags.Instance | BindingFlags.NonPublic;

        public Dialogos(string carpeta, DialogResult respuesta = DialogResult.Yes)
        {
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        Mensajes.Add((string)f.GetType().GetField("msgbox_text", Privado).GetValue(f));
                        f.DialogResult = respuesta;
                    }
                    else if (f.GetType().Name == "DialogForm")
                    {
                        object dialogo = f.GetType().GetField("owner", Privado).GetValue(f);
                        typeof(FolderBrowserDialog).GetField("selectedPath", Privado).SetValue(dialogo, carpeta);
                        f.DialogResult = DialogResult.OK;
                    }
                    else if (f is frmMiembrosFiltro filtro && Filtro != null)
                    {
                        filtro.BeginInvoke(Filtro, filtro);
                        Filtro = null;
                    }
                }
            };
            timer.Start();
        }

        public static void Pulsar(Form form, string boton)
        {
            ((Button)form.Controls[boton]).PerformClick();
        }

        public void Dispose() { timer.Dispose(); }
    }
}
