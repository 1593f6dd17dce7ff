/*
 * Collects a filter for the main form that opened it. Filtrar sends a column and the typed text to
 * that form and closes the dialog. The two sync buttons call the form's sync methods and leave the
 * dialog open.
 */
using System;
using System.Windows.Forms;

namespace BRIVINIX
{
    public partial class frmMiembrosFiltro : Form
    {
        private frmMiembrosMain main;

        public frmMiembrosFiltro(frmMiembrosMain main)
        {
            this.main = main;
            InitializeComponent();
        }

        private void btnFiltrar_Click(object sender, EventArgs e)
        {
            // Cédula starts checked, so an untouched dialog filters on f.C_CEDULA.
            string parametro = rbFactura.Checked ? "f.N_FACTURA" : "f.C_CEDULA";
            main.AddDataToGridWithFilter(parametro, txtValor.Text);
            this.Close();
        }

        private void btnSincronizarCuotas_Click(object sender, EventArgs e)
        {
            main.SincronizarCuotas();
        }

        private void btnSyncFacturas_Click(object sender, EventArgs e)
        {
            main.SyncWMSDOC_FACT();
        }
    }
}
