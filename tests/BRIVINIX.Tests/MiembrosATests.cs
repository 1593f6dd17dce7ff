/*
 * Drives frmMiembrosMain in process: members are inserted straight into the database, the grid is
 * reloaded, rows are ticked and buttons are pressed. Dialogos objects built on the temp folder
 * supply Mensajes, which the tests check, and Filtro, an action given the filter form. Generated
 * files are then read from that folder and the results checked with SQL. xUnit builds a new
 * instance for each test, so each test gets its own folder and form, and the form is disposed
 * afterwards.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BRATETO.LN;
using Xunit;

namespace BRIVINIX.Tests
{
    public class MiembrosATests : IDisposable
    {
        /// <summary>
        /// A fresh temp folder per test instance; generated files are read back from here, and
        /// their names embed the date held in fecha.
        /// </summary>
        private readonly string carpeta = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        private readonly string fecha = DateTime.Now.ToString("yyyyMMdd");
        private readonly frmMiembrosMain main;

        public MiembrosATests()
        {
            WindowsFormsSynchronizationContext.AutoInstall = false; // as Program.Main
            main = new frmMiembrosMain("pruebas");
            main.Show();
        }

        public void Dispose() { main.Dispose(); }

        private static string NuevaCedula()
        {
            // Seeding from a Guid's hash keeps two calls made in the same instant from sharing a
            // seed; the 9-digit number is split 1-4-4, so 123456789 becomes 1-2345-6789.
            string n = new Random(Guid.NewGuid().GetHashCode()).Next(100000000, 999999999).ToString();
            return n[0] + "-" + n.Substring(1, 4) + "-" + n.Substring(5);
        }

        private static string Miembro(string boleta = "B77", string cedula = null, int pagadas = 0)
        {
            cedula = cedula ?? NuevaCedula();
            Bd.Valor("INSERT INTO WMS_CLIENTES_PTS VALUES (@p0, 'Ana María', 'Rojas', 'Mora')", cedula);
            Bd.Valor("INSERT INTO BRIVINIX_MEMBRESIA_CUOTAS VALUES (@p0, '4111222233334444', DATE '2028-05-31', @p1, DATE '2026-12-01', 12, @p2, 5000, 0)",
                cedula, boleta, pagadas);
            return cedula;
        }

        private DataGridViewRow Fila(string cedula)
        {
            // Finds exactly one grid row with this cédula and skips the grid's new-row
            // placeholder; Single throws when the row is missing or duplicated.
            return main.Controls.OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>().Single(r => !r.IsNewRow && r.Cells["CEDULA"].Value.ToString() == cedula);
        }

        private void Marcar(string cedula, params string[] columnas)
        {
            foreach (string c in columnas) Fila(cedula).Cells[c].Value = true;
        }

        private void Recargar() { main.AddCompletedDataToGrid(); }

        [Fact]
        public void MuestraMiembrosConColumnasYCasillas()
        {
            string cedula = Miembro();
            Recargar();
            DataGridViewRow fila = Fila(cedula);
            Assert.Equal("B77", fila.Cells["BOLETA"].Value);
            Assert.Equal("Ana María", fila.Cells["NOMBRE"].Value);
            foreach (string c in new[] { "REVISADO", "GENERAR ARCHIVO", "APROB BANCO", "FACTURA GENERADA" })
                Assert.Equal(false, fila.Cells[c].Value);
        }

        [Fact]
        public void FiltroPorCedulaMuestraFacturasYDesconocidaConservaLaGrilla()
        {
            string cedula = Miembro();
            Bd.Valor("INSERT INTO BRIVINIX_MEMBRESIA_FACT_ELECT (C_CEDULA, N_FACTURA, C_SERIE, C_ESTADO, N_TOTAL_CUOTAS_PAGADAS) VALUES (@p0, 987, 'F531', 'FE', 1)", cedula);
            var grilla = main.Controls.OfType<DataGridView>().Single();
            using (var d = new Dialogos(carpeta))
            {
                Action<string> filtrar = valor =>
                {
                    // Filtro fills txtValor on the filter form f and presses its btnFiltrar;
                    // pressing btnFiltro on the main form then opens that form.
                    d.Filtro = f => { f.Controls["txtValor"].Text = valor; Dialogos.Pulsar(f, "btnFiltrar"); };
                    Dialogos.Pulsar(main, "btnFiltro");
                };
                filtrar(cedula);
                Assert.Equal("FE", Fila(cedula).Cells["ESTADO"].Value);
                object mostrado = grilla.DataSource;

                filtrar("0-0000-0000");
                Assert.Contains("no presenta facturas", d.Mensajes.Single());
                Assert.Same(mostrado, grilla.DataSource);
            }
        }

        [Fact]
        public void ArchivoBancoConFilasValidasYErrores()
        {
            string[] validas = { Miembro(), Miembro(), Miembro(cedula: NuevaCedula().Replace("-", "")) };
            // A member with a null boleta is ticked like the others but must land in the error
            // file.
            string sinBoleta = Miembro(null);
            Recargar();
            foreach (string c in validas.Concat(new[] { sinBoleta })) Marcar(c, "REVISADO", "GENERAR ARCHIVO");
            using (var d = new Dialogos(carpeta))
            {
                Dialogos.Pulsar(main, "btn_generarArchivoBanco");
                Assert.Equal("Archivo Generado", d.Mensajes.Single());
            }
            string[] archivo = File.ReadAllLines(Path.Combine(carpeta, "754610004" + fecha + "AFILIACION.txt"));
            Assert.Equal("E|3|75461|0004", archivo[0]);
            foreach (string c in validas)
                Assert.Contains("D|AMRM-B77|A|20261201|4111222233334444|20280531|" + c.Replace("-", "") + "|12|5.00|Ana María Rojas Mora|0.00", archivo);
            // A header plus three detail lines: the member without a boleta is not written to the
            // bank file.
            Assert.Equal(4, archivo.Length);
            string[] errores = File.ReadAllLines(Path.Combine(carpeta, "754610004" + fecha + "Archbanc_Error.txt"));
            // The error file gives the count first, then one line per cédula with its faults.
            Assert.Equal(new[] { "Errores detectados | 1", sinBoleta + ": Falta Boleta, " }, errores);

            // Filtered to a member's invoices, the grid has no tick columns: the run ends with its error message.
            Bd.Valor("INSERT INTO BRIVINIX_MEMBRESIA_FACT_ELECT (C_CEDULA, N_FACTURA) VALUES (@p0, 988)", validas[0]);
            using (var d = new Dialogos(carpeta) { Filtro = f => { f.Controls["txtValor"].Text = validas[0]; Dialogos.Pulsar(f, "btnFiltrar"); } })
            {
                Dialogos.Pulsar(main, "btnFiltro");
                Dialogos.Pulsar(main, "btn_generarArchivoBanco");
                Assert.StartsWith("Error: ", d.Mensajes.First());
            }
        }

        [Fact]
        public void FacturaElectronicaParaFilasAprobadas()
        {
            string aprobada = Miembro(pagadas: 0);
            string sinAprobar = Miembro();
            Recargar();
            // Only this row gets APROB BANCO; the other has only the first two ticks and must be
            // reported in CASILLAS.txt instead of being invoiced.
            Marcar(aprobada, "REVISADO", "GENERAR ARCHIVO", "APROB BANCO");
            Marcar(sinAprobar, "REVISADO", "GENERAR ARCHIVO");
            using (var d = new Dialogos(carpeta))
            {
                Dialogos.Pulsar(main, "btnFacturaElectronica");
                Assert.Equal("Proceso Finalizado", d.Mensajes.Last());
            }
            string casillas = File.ReadAllText(Path.Combine(carpeta, "754610004" + fecha + "CASILLAS.txt"));
            Assert.Contains(sinAprobar + " - La casilla de Aprobado Banco no se encuentra seleccionada", casillas);
            Assert.DoesNotContain(aprobada, casillas);

            object factura = Bd.Valor("SELECT N_FACTURA FROM BRIVINIX_MEMBRESIA_FACT_ELECT WHERE C_CEDULA = @p0 AND C_ESTADO = 'FE' AND N_TOTAL_CUOTAS_PAGADAS = 1", aprobada);
            Assert.NotNull(factura);
            // The invoice must have a response row with code S0001 and a non-empty CAE.
            Assert.Equal("S0001", Bd.Valor("SELECT C_CODIGO_RETORNO FROM FE_RESPUESTAS WHERE N_DOCUMENTO = @p0 AND C_CAE <> ''", factura));
            // CrearFactura gets the cédula without hyphens and the card's last four digits.
            Assert.Equal("4444", Bd.Valor("SELECT TARJETA FROM WMS_DOCUMENTOS WHERE DOCUMENTO = @p0 AND DIRECCION2 = @p1", factura, aprobada.Replace("-", "")));
            Assert.Null(Bd.Valor("SELECT N_FACTURA FROM BRIVINIX_MEMBRESIA_FACT_ELECT WHERE C_CEDULA = @p0", sinAprobar));
            // The APROB BANCO tick doesn't stay set after the run.
            Assert.Equal(false, Fila(aprobada).Cells["APROB BANCO"].Value);
        }

        [Fact]
        public void mTramaSinServicioRechazadaYConError()
        {
            using (new Dialogos(carpeta))
                mTramaResultados();
        }

        private void mTramaResultados()
        {
            string documento = Logica.CrearFactura("5", "pruebas", "123456789", "4444", "Ana Rojas Mora");
            Logica.CrearWMSSKU(documento, "pruebas");
            // Calls the form's private mTrama through reflection, with the document number as a
            // long, and returns its status string.
            Func<string> mTrama = () => (string)typeof(frmMiembrosMain).GetMethod("mTrama", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(main, new object[] { long.Parse(documento) });
            // Sets one CG_PARAMETERS value and returns the old one, so each finally below puts the
            // parameter back before the next case changes another.
            Func<string, string, string> Parametro = (p, v) =>
            {
                string antes = Logica.GetValueCGParameter(p);
                Bd.Valor("UPDATE CG_PARAMETERS SET VALUE = @p1 WHERE PARAMETER = @p0", p, v);
                return antes;
            };
            // Each case changes a single parameter: ETFE set to N gives NS, PAFE set to another
            // value gives FP, and URLF pointing where no service answers gives ER and leaves a row
            // in FE_ERRORES.
            string etfe = Parametro("ETFE", "N");
            try { Assert.Equal("NS", mTrama()); } finally { Parametro("ETFE", etfe); }
            string pafe = Parametro("PAFE", "otra");
            try { Assert.Equal("FP", mTrama()); } finally { Parametro("PAFE", pafe); }
            string urlf = Parametro("URLF", "http://127.0.0.1:9/WSFEBuilder.asmx");
            try { Assert.Equal("ER", mTrama()); } finally { Parametro("URLF", urlf); }
            Assert.NotNull(Bd.Valor("SELECT C_MENSAJE FROM FE_ERRORES WHERE N_DOCUMENTO = @p0", documento));
        }

        [Fact]
        public void SincronizarCuotasDesdeElFiltro()
        {
            string cedula = Miembro();
            // Two invoices with 2 and 3 paid installments; syncing from the filter form must store
            // 3 on the member and show it in the grid.
            Bd.Valor("INSERT INTO BRIVINIX_MEMBRESIA_FACT_ELECT (C_CEDULA, N_FACTURA, N_TOTAL_CUOTAS_PAGADAS) VALUES (@p0, 1, 2), (@p0, 2, 3)", cedula);
            Recargar();
            using (var d = new Dialogos(carpeta) { Filtro = f => { Dialogos.Pulsar(f, "btnSincronizarCuotas"); f.Close(); } })
                Dialogos.Pulsar(main, "btnFiltro");
            Assert.Equal(3m, Bd.Valor("SELECT N_CANT_CUOTAS_PAGADAS FROM BRIVINIX_MEMBRESIA_CUOTAS WHERE C_CEDULA = @p0", cedula));
            Assert.Equal(3m, Fila(cedula).Cells["CANT CUOTAS APLIC"].Value);
        }

        [Fact]
        public void SincronizarFacturasWMSRearmaLaCedula()
        {
            string cedula = Miembro();
            long documento = Logica.WMS_S_DOCUMENTO();
            // A WMS invoice whose DIRECCION2 holds the cédula without hyphens and whose
            // DOCUMENTO_PADRE is 77; syncing must create a membership invoice under the hyphenated
            // cédula with state FS, order 77 and one installment.
            Bd.Valor("INSERT INTO WMS_DOCUMENTOS (DOCUMENTO, SERIE, TIPO_DOCUMENTO, DOCUMENTO_PADRE, DIRECCION2, CREADO_POR) VALUES (@p0, 'F531', 'F', 77, @p1, 'WMS')",
                documento, cedula.Replace("-", ""));
            using (var d = new Dialogos(carpeta) { Filtro = f => { Dialogos.Pulsar(f, "btnSyncFacturas"); f.Close(); } })
            {
                Dialogos.Pulsar(main, "btnFiltro");
                Assert.Equal("Proceso Finalizado", d.Mensajes.Single());
            }
            Assert.Equal("FS", Bd.Valor("SELECT C_ESTADO FROM BRIVINIX_MEMBRESIA_FACT_ELECT WHERE C_CEDULA = @p0 AND N_FACTURA = @p1 AND N_PEDIDO = 77 AND N_TOTAL_CUOTAS_PAGADAS = 1", cedula, documento));
        }
    }
}
