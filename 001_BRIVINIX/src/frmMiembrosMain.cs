/*
 * Loads membership rows from the logic layer into a grid with four tick columns, then builds bank
 * enrolment files or electronic invoices from the rows whose ticks match each action. Grid columns
 * are renamed to display headers on load, and the button handlers read cells by those same
 * headers. The bank-file handler validates each selected row, collects record lines and error
 * lines in memory, and writes both files only after all rows pass through. The invoice handler
 * first asks for confirmation after listing suspicious rows, then per row creates an invoice,
 * sends its text frame to a SOAP web service and stores the result. Exceptions are appended to a
 * per-instance log file whose path is fixed on first use.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using System.Xml;
using LN = BRATETO.LN;
namespace BRIVINIX
{
    public partial class frmMiembrosMain : Form
    {
        /// <summary>
        /// User name handed to the logic layer when invoices, SKUs and stored invoice records are
        /// created; the parameterless constructor leaves it null.
        /// </summary>
        private string USER;
        /// <summary>
        /// Path of this form's exception log; null until LogException first runs, after which every
        /// later entry goes to the same file.
        /// </summary>
        private string ExceptionPath;
        /// <summary>
        /// InitializeComponent has to run first, because AddCompletedDataToGrid binds its table to
        /// dataGridView1, which is created there.
        /// </summary>
        public frmMiembrosMain()
        {
            InitializeComponent();
            AddCompletedDataToGrid();
        }
        /// <summary>
        /// Same start-up as the parameterless constructor, with the user stored and the log path
        /// reset to null so the first logged exception creates a new file.
        /// </summary>
        public frmMiembrosMain(string user)
        {
            this.USER = user;
            this.ExceptionPath = null;
            InitializeComponent();
            AddCompletedDataToGrid();
        }

        /// <summary>
        /// For each document row from the logic layer, looks up the member's instalment data by
        /// identity number and stores an electronic invoice record with the next paid-instalment
        /// count. A lookup that returns zero or several rows gets one retry with a reformatted
        /// number, and if that also fails the document is skipped without any message.
        /// </summary>
        public void SyncWMSDOC_FACT()
        {
            DataTable documentos = LN.Logica.Select_WMSDOCUMENTOS();
            // Each document is handled independently; an exception from any row (for example a
            // non-numeric paid count) leaves the method, and no completion message is shown.
            for (int i = 0; i < documentos.Rows.Count; i++)
            {
                string cedulaenolts = documentos.Rows[i]["CEDULA"].ToString();
                string numFactura = documentos.Rows[i]["FACTURA"].ToString();
                string pedido = documentos.Rows[i]["PEDIDO"].ToString();
                string valor_factura = "5";
                string numCuotasPagadas = "0";
                string tarjeta = "1234";
                string boleta = "0";
                string cuotas_Totales = "0";
                // Only a result of exactly one row counts as a match, so duplicates are treated
                // the same as no match.
                DataTable tramaCuotas = LN.Logica.Select_WMSCUOTAS(cedulaenolts);
                if (tramaCuotas.Rows.Count == 1)
                {
                    // The stored count is one more than what is already paid: an empty result
                    // gives "1", and "3" gives "4".
                    numCuotasPagadas = LN.Logica.Select_CuotasPagadas(cedulaenolts);
                    tarjeta = tramaCuotas.Rows[0]["TARJETA"].ToString();
                    boleta = tramaCuotas.Rows[0]["BOLETA"].ToString();
                    cuotas_Totales = tramaCuotas.Rows[0]["TOTAL_CUOTAS"].ToString();
                    if (string.IsNullOrEmpty(numCuotasPagadas))
                    {
                        numCuotasPagadas = "1";
                    }
                    else
                    {
                        numCuotasPagadas = (int.Parse(numCuotasPagadas) + 1).ToString();
                    }
                    LN.Logica.AlmacenarFacturaElectronica(cedulaenolts, tarjeta, pedido, numFactura, boleta, valor_factura, cuotas_Totales, numCuotasPagadas, "NULL", "NULL", "BRATETO", "FS", "F531");
                }
                else
                {
                    // A nine-character number is rewritten as 1-4-4 groups, so "123456789" becomes
                    // "1-2345-6789", and the lookup is repeated with that form; numbers of any
                    // other length are not retried.
                    if(cedulaenolts.Length == 9)
                    {
                        //armar cedula que debería estar en la tabla
                        cedulaenolts = cedulaenolts[0].ToString() + "-" + cedulaenolts[1].ToString() + cedulaenolts[2].ToString() + cedulaenolts[3].ToString() + cedulaenolts[4].ToString() + "-" + cedulaenolts[5].ToString() + cedulaenolts[6].ToString() + cedulaenolts[7].ToString() + cedulaenolts[8].ToString();
                        //consultar en la tabla armada
                        tramaCuotas = LN.Logica.Select_WMSCUOTAS(cedulaenolts);
                        // The stored record uses the hyphenated number, not the one read from the
                        // document.
                        if (tramaCuotas.Rows.Count == 1)
                        {
                            numCuotasPagadas = LN.Logica.Select_CuotasPagadas(cedulaenolts);
                            tarjeta = tramaCuotas.Rows[0]["TARJETA"].ToString();
                            boleta = tramaCuotas.Rows[0]["BOLETA"].ToString();
                            cuotas_Totales = tramaCuotas.Rows[0]["TOTAL_CUOTAS"].ToString();
                            if (string.IsNullOrEmpty(numCuotasPagadas))
                            {
                                numCuotasPagadas = "1";
                            }
                            else
                            {
                                numCuotasPagadas = (int.Parse(numCuotasPagadas) + 1).ToString();
                            }
                            LN.Logica.AlmacenarFacturaElectronica(cedulaenolts, tarjeta, pedido, numFactura, boleta, valor_factura, cuotas_Totales, numCuotasPagadas, "NULL", "NULL", "BRATETO", "FS", "F531");
                        }
                    }
                }
            }
            MessageBox.Show("Proceso Finalizado");
        }

        /// <summary>
        /// Reloads the full member list and binds it to the grid, replacing whatever table was
        /// bound before. The handlers read cells by the new header names set here, so any renamed
        /// header has to be changed in those handlers too. The columns NOMBRE, APELLIDO1 and
        /// APELLIDO2 are read by the handlers under their query names.
        /// </summary>
        public void AddCompletedDataToGrid()
        {
            this.dataGridView1.ClearSelection(); 
            DataTable dt = LN.Logica.GetMiembrosBrivinix();
            // Each rename throws if the query result does not contain that source column.
            dt.Columns["C_CEDULA"].ColumnName = "CEDULA";
            dt.Columns["C_TARJETA_PAGO"].ColumnName = "TARJERA DÉBITO/CRÉDITO";
            dt.Columns["D_FEC_VEN_TAR_PAGO"].ColumnName = "FECHA VENC TARJETA";
            dt.Columns["C_BOLETA"].ColumnName = "BOLETA";
            dt.Columns["D_FEC_MODIF"].ColumnName = "FECHA MODIFICACIÓN";
            dt.Columns["N_CANT_CUOTAS"].ColumnName = "CANT CUOTAS";
            dt.Columns["N_CANT_CUOTAS_PAGADAS"].ColumnName = "CANT CUOTAS APLIC";
            dt.Columns["N_MONTO_CUOTA"].ColumnName = "MONTO CUOTA";

            // Four tick columns are added to every fresh table, all starting at false, so each
            // reload (including the ones after syncing and after invoicing) clears every tick the
            // operator set.
            DataColumn colRevisado = new DataColumn();
            colRevisado.ColumnName = "REVISADO";
            colRevisado.DataType = typeof(bool);
            colRevisado.DefaultValue = false;

            DataColumn colGenerarArchivo = new DataColumn();
            colGenerarArchivo.ColumnName = "GENERAR ARCHIVO";
            colGenerarArchivo.DataType = typeof(bool);
            colGenerarArchivo.DefaultValue = false;

            DataColumn colAprobBanco = new DataColumn();
            colAprobBanco.ColumnName = "APROB BANCO";
            colAprobBanco.DataType = typeof(bool);
            colAprobBanco.DefaultValue = false;

            DataColumn colFacturaGenerada = new DataColumn();
            colFacturaGenerada.ColumnName = "FACTURA GENERADA";
            colFacturaGenerada.DataType = typeof(bool);
            colFacturaGenerada.DefaultValue = false;
            dt.Columns.Add(colRevisado);
            dt.Columns.Add(colGenerarArchivo);
            dt.Columns.Add(colAprobBanco);
            dt.Columns.Add(colFacturaGenerada);
            // Binding the table makes the grid generate one column per table column, using the
            // renamed headers.
            this.dataGridView1.DataSource = dt;
        }

        /// <summary>
        /// Shows invoice records matching a filter argument and value passed to the logic layer.
        /// The bound table has different columns from the full list: it has SERIE, FACTURA and
        /// ESTADO but none of the four tick columns and no FECHA MODIFICACIÓN, so the button
        /// handlers find none of the tick columns they read while it is shown.
        /// </summary>
        public void AddDataToGridWithFilter(string arg, string value)
        {
            this.dataGridView1.ClearSelection();
            DataTable dt = LN.Logica.GetMiemFactElectBrivinix(arg,value);
            // With zero rows the grid keeps its previous table and only the message is shown.
            if (dt.Rows.Count > 0 )
            {
                dt.Columns["C_CEDULA"].ColumnName = "CEDULA";
                dt.Columns["C_TARJETA"].ColumnName = "TARJERA DÉBITO/CRÉDITO";
                dt.Columns["D_FECHA_VENCE"].ColumnName = "FECHA VENC TARJETA";
                dt.Columns["N_BOLETA"].ColumnName = "BOLETA";
                dt.Columns["D_FECHA_MEMB"].ColumnName = "FECHA MEMBRESIA";
                dt.Columns["N_TOTAL_CUOTAS"].ColumnName = "CANT CUOTAS";
                dt.Columns["N_TOTAL_CUOTAS_PAGADAS"].ColumnName = "CANT CUOTAS APLIC";
                dt.Columns["N_MONTO_CUOTA"].ColumnName = "MONTO CUOTA";
                dt.Columns["C_SERIE"].ColumnName = "SERIE";
                dt.Columns["N_FACTURA"].ColumnName = "FACTURA";
                dt.Columns["C_ESTADO"].ColumnName = "ESTADO";
                this.dataGridView1.DataSource = dt;
            }
            else
            {
                string mensa = "El usuario ingresado no presenta facturas electrónicas de membresia registradas";
                MessageBox.Show(mensa);
            }
        }
        
        //Método para la generación del doc Banco
        private void btn_generarArchivoBanco_Click(object sender, EventArgs e)
        {
            // Writes a bank enrolment file and an error file for rows that are reviewed and marked
            // for the file but neither bank-approved nor invoiced. Each selected row is validated;
            // valid rows become pipe-separated records, invalid ones become error lines naming
            // every missing field. Both file names carry today's date as yyyymmdd.
            string path = "";
            string pathError = "";
            DateTime today = System.DateTime.Now;
            string year = today.Year.ToString();
            string month = today.Month.ToString();
            string day = today.Day.ToString();
            // Month and day are padded to two digits, so month 3 becomes "03" and the name segment
            // stays eight characters.
            if (month.Length == 1)
            {
                month = "0" + month;
            }
            if (day.Length == 1)
            {
                day = "0" + day;
            }
            
            string nombreArch = "\\754610004" + year + month + day + "AFILIACION.txt";
            string nombreArchError = "\\754610004" + year + month + day + "Archbanc_Error.txt";
            
            using (var folderBrowser = new FolderBrowserDialog())
            {
                DialogResult result = folderBrowser.ShowDialog();
                // Cancelling the dialog leaves both paths empty, and the later check then skips
                // the whole run without any message.
                if (result == DialogResult.OK && !string.IsNullOrEmpty(folderBrowser.SelectedPath))
                {
                    path = folderBrowser.SelectedPath + nombreArch;
                    pathError = folderBrowser.SelectedPath + nombreArchError; 
                }
            }


            // Records and errors are kept in memory so the header line, which holds the record
            // count, can be written before the records.
            List<string> lListado = new List<string>();
            List<string> lErrores = new List<string>();
            int contRegistros = 0;
            int contErrores = 0;
            
            try
            {
                if(!string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(pathError))
                {
                    // The last grid row is skipped; with the grid's default settings that row is
                    // the empty new-row placeholder.
                    for (int i = 0; i < (this.dataGridView1.Rows.Count-1); i++)
                    {
                        // Each tick cell's value text ("True" or "False") is parsed; an empty cell
                        // gives text that bool.Parse rejects, which ends the run in the catch
                        // below.
                        if (bool.Parse(this.dataGridView1.Rows[i].Cells["REVISADO"].Value.ToString()) && bool.Parse(this.dataGridView1.Rows[i].Cells["GENERAR ARCHIVO"].Value.ToString()) && !bool.Parse(this.dataGridView1.Rows[i].Cells["APROB BANCO"].Value.ToString()) && !bool.Parse(this.dataGridView1.Rows[i].Cells["FACTURA GENERADA"].Value.ToString()))
                        {
                            string nombre = string.Empty;
                            bool valido = true;
                            string Id = this.dataGridView1.Rows[i].Cells["CEDULA"].Value.ToString();
                            string FirstName = this.dataGridView1.Rows[i].Cells["NOMBRE"].Value.ToString();
                            string lastname = this.dataGridView1.Rows[i].Cells["APELLIDO1"].Value.ToString();
                            string lastname2 = this.dataGridView1.Rows[i].Cells["APELLIDO2"].Value.ToString();
                            string CardNum = this.dataGridView1.Rows[i].Cells["TARJERA DÉBITO/CRÉDITO"].Value.ToString();
                            string DateCardExp = this.dataGridView1.Rows[i].Cells["FECHA VENC TARJETA"].Value.ToString();
                            string VoucherExp = this.dataGridView1.Rows[i].Cells["BOLETA"].Value.ToString();
                            string ModifDate = this.dataGridView1.Rows[i].Cells["FECHA MODIFICACIÓN"].Value.ToString();
                            string AmounCuo = this.dataGridView1.Rows[i].Cells["CANT CUOTAS"].Value.ToString();
                            // Error text starts with the identity number, and every failed check
                            // appends its own phrase, so one row can report several missing fields
                            // on a single line.
                            string ErrorMessage = Id + ": ";
                            //Validación de datos y fecha de Modificación
                            if (!string.IsNullOrWhiteSpace(ModifDate))
                            {
                                //Obtengo solo la fecha
                                var segments = ModifDate.Split(' ');
                                // The value text is assumed to be date then time separated by a
                                // space, and the date part to be day/month/year.
                                ModifDate = segments[0];
                                //Separo por / 
                                segments = ModifDate.Split('/');
                                // The parts are reversed into yyyymmdd, so "dd/mm/yyyy hh:mm:ss"
                                // becomes "yyyymmdd".
                                ModifDate = segments[2] + segments[1] + segments[0];
                            }
                            else
                            {
                                ErrorMessage += "Falta Fecha de Modificacion, ";
                                valido = false;
                            }
                            //Validación de Datos y fecha de vencimiento de tarjeta
                            if (!string.IsNullOrWhiteSpace(DateCardExp))
                            {
                                //Obtengo solo la fecha
                                var segments = DateCardExp.Split(' ');
                                DateCardExp = segments[0];
                                //Separo por / 
                                segments = DateCardExp.Split('/');
                                DateCardExp = segments[2] + segments[1] + segments[0];
                            }
                            else
                            {
                                ErrorMessage += "Falta Fecha de Vencimiento, ";
                                valido = false;
                            }
                            //Validación de Nombre y estructuración Primera Letra
                            if (!string.IsNullOrEmpty(FirstName))
                            {
                                // Splitting on spaces turns double spaces into empty pieces, which
                                // the check below drops.
                                var segmNom = FirstName.Split(' ');
                                for (int n = 0; n < segmNom.Length; n++)
                                {
                                    if (!string.IsNullOrEmpty(segmNom[n]) && (!segmNom[n].Equals(" "))) {
                                        // Initials of the first name, then each surname, are
                                        // collected in order; names "Ab Cd", "Ef" and "Gh Ij" with
                                        // voucher "77" end up as "ACEGI-77".
                                        nombre = nombre + segmNom[n].Substring(0, 1);
                                    }
                                }
                            }
                            else
                            {
                                ErrorMessage += "Falta Nombre, ";
                                valido = false;
                            }
                            //Validación de Apellido1 y estructuración
                            if (!string.IsNullOrEmpty(lastname))
                            {
                                var segmApell = lastname.Split(' ');
                                for (int n = 0; n < segmApell.Length; n++)
                                {
                                    if (!string.IsNullOrEmpty(segmApell[n]) && (!segmApell[n].Equals(" ")))
                                    {
                                        nombre = nombre + segmApell[n].Substring(0, 1);
                                    }
                                }
                            }
                            else
                            {
                                ErrorMessage += "Falta Apellido1, ";
                                valido = false;
                            }
                            //Validación de Apellido2 y estructuración
                            if (!string.IsNullOrEmpty(lastname2))
                            {
                                var segmApell2 = lastname2.Split(' ');
                                for (int n = 0; n < segmApell2.Length; n++)
                                {
                                    if (!string.IsNullOrEmpty(segmApell2[n]) && (!segmApell2[n].Equals(" ")))
                                    {
                                        nombre = nombre + segmApell2[n].Substring(0, 1);
                                    }
                                }
                            }
                            else
                            {
                                ErrorMessage += "Falta Apellido2, ";
                                valido = false;
                            }
                            //Validación de tarjeta
                            if (!string.IsNullOrWhiteSpace(CardNum))
                            {
                                
                            }
                            else
                            {
                                ErrorMessage += "Falta Tarjeta, ";
                                valido = false;
                            }
                            //Validación de boleta
                            if (!string.IsNullOrWhiteSpace(VoucherExp))
                            {

                            }
                            else
                            {
                                ErrorMessage += "Falta Boleta, ";
                                valido = false;
                            }
                            // The voucher is appended even when validation failed, but the result
                            // is only used for valid rows.
                            nombre = nombre + "-"+ VoucherExp;
                            // A row reaches the file only when all six checks pass; the card and
                            // voucher checks only test for presence.
                            if (valido)
                            {
                                // The hyphen-free number is written to the record, while the error
                                // line, built earlier, keeps the number as shown in the grid.
                                var segmIdentif = Id.Split('-');
                                // Every hyphen is removed, so "1-2345-6789" and "123456789" both
                                // become "123456789".
                                Id = string.Concat(segmIdentif);
                                // Record fields, separated by "|": "D", initials-voucher code,
                                // "A", modification date, card number, card expiry, identity
                                // number, number of instalments, a fixed amount of 5.00, full
                                // name, and a fixed 0.00.
                                string txt = "D|" + nombre + "|" + "A|" + ModifDate + "|" + CardNum + "|" + DateCardExp + "|" + Id + "|" + AmounCuo + "|" + "5.00" + "|" + FirstName + " " + lastname + " " + lastname2 + "|" + "0.00";
                                lListado.Add(txt);
                                contRegistros = contRegistros + 1;
                                
                            }
                            else
                            {
                                // Invalid rows are counted separately and never reach the bank
                                // file.
                                lErrores.Add(ErrorMessage);
                                contErrores = contErrores + 1;
                            }
                        }
                    }
                    // The files are created only after the loop, so an exception on any row leaves
                    // neither file written; CreateText overwrites files of the same name from an
                    // earlier run that day.
                    using (StreamWriter archivoTxt = File.CreateText(path))
                    {
                        using (StreamWriter archivoTxtError = File.CreateText(pathError))
                        {
                            // Header line: "E", the number of valid records, then two fixed codes.
                            string txt = "E" + "|" + contRegistros + "|" + "75461" + "|" + "0004";
                            archivoTxt.WriteLine(txt);
                            string txtError = "Errores detectados " + "| " + contErrores;
                            archivoTxtError.WriteLine(txtError);
                            // Loop bounds use the counters, which equal the list sizes because
                            // each Add is paired with an increment.
                            for (int i = 0;i<contRegistros;i++)
                            {                            
                                archivoTxt.WriteLine(lListado[i]);
                            }
                            for (int i = 0; i < contErrores; i++)
                            {
                                archivoTxtError.WriteLine(lErrores[i]);
                            }

                            txt = "Archivo Generado";
                            MessageBox.Show(txt);
                            
                        }
                    }
                    
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a date that is not day/month/year or a grid without the
                // tick columns, ends the run here with its message and log entry.
                string mensaje = "Error: " + ex.ToString();
                MessageBox.Show(mensaje);
                LogException(ex.ToString());
                return;
            }
        }
        /// <summary>
        /// Opens the filter form modally, giving it this form so it can call back into this one.
        /// </summary>
        private void btnFiltro_Click_1(object sender, EventArgs e)
        {
            frmMiembrosFiltro frm = new frmMiembrosFiltro(this);
            frm.ShowDialog();
        }

        /// <summary>
        /// Before invoicing, optionally writes a file listing every grid row whose ticks would keep
        /// it out of invoicing, then asks the operator whether to go on. Returns true only when the
        /// operator answers Yes. Cancelling the folder dialog skips the file but still asks. Any
        /// exception shows a message, is logged and returns false.
        /// </summary>
        private bool btnCheckCasillasFactura()
        {
            try
            {
                //Generar archivo de cédulas con casillas incorrectas
                string pathCasillas = "";
                DateTime today = System.DateTime.Now;
                string year = today.Year.ToString();
                string month = today.Month.ToString();
                string day = today.Day.ToString();
                if (month.Length == 1)
                {
                    month = "0" + month;
                }
                if (day.Length == 1)
                {
                    day = "0" + day;
                }

                // The date segment is built the same way as in the bank-file handler, for example
                // month 3 becomes "03".
                string nombreArchCasillas = "\\754610004" + year + month + day + "CASILLAS.txt";

                using (var folderBrowser = new FolderBrowserDialog())
                {
                    DialogResult result = folderBrowser.ShowDialog();
                    if (result == DialogResult.OK && !string.IsNullOrEmpty(folderBrowser.SelectedPath))
                    {
                        pathCasillas = folderBrowser.SelectedPath + nombreArchCasillas;
                    }
                }
                if (!string.IsNullOrEmpty(pathCasillas))
                {
                    using (StreamWriter archivoTxt = File.CreateText(pathCasillas))
                    {
                        archivoTxt.WriteLine("Cédulas que pueden tener problemas con las casillas:");
                        // The placeholder last row is skipped, as in the other grid loops.
                        for (int i = 0; i < (this.dataGridView1.Rows.Count - 1); i++)
                        {
                            bool valida = false;
                            string cedula = dataGridView1.Rows[i].Cells["CEDULA"].Value.ToString();
                            // The four checks mirror the invoice selection rule: a row is listed
                            // when any of the first three ticks is off or the invoiced tick is on,
                            // with one phrase per failing check appended to the number.
                            if (!bool.Parse(this.dataGridView1.Rows[i].Cells["REVISADO"].Value.ToString()))
                            {
                                cedula = cedula + " - La casilla de Revisado no se encuentra seleccionada";
                                valida = true;
                            }
                            if (!bool.Parse(this.dataGridView1.Rows[i].Cells["GENERAR ARCHIVO"].Value.ToString()))
                            {
                                cedula = cedula + " - La casilla de Archivo Generado no se encuentra seleccionada";
                                valida = true;
                            }
                            if (!bool.Parse(this.dataGridView1.Rows[i].Cells["APROB BANCO"].Value.ToString()))
                            {
                                cedula = cedula + " - La casilla de Aprobado Banco no se encuentra seleccionada";
                                valida = true;
                            }
                            if (bool.Parse(this.dataGridView1.Rows[i].Cells["FACTURA GENERADA"].Value.ToString()))
                            {
                                cedula = cedula + " - La casilla de Factura Generada se encuentra seleccionada";
                                valida = true;
                            }
                            if (valida)
                            {
                                archivoTxt.WriteLine(cedula);
                            }
                        }
                    }
                }
                // The question is asked even when no row was listed or no file was written.
                const string message = "Algunas facturas pueden no generarse, ¿Desea continuar?";
                const string caption = "Alerta";
                var result2 = MessageBox.Show(message, caption, System.Windows.Forms.MessageBoxButtons.YesNo);

                if (result2 == DialogResult.Yes)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch(Exception e)
            {
                // Returning false makes the invoice handler report the run as cancelled.
                MessageBox.Show(e.ToString(), "Proceso interrumpido");
                LogException(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Copies each grid row's paid-instalment count from one logic-layer query into the stored
        /// instalment data, then reloads the grid so the new counts show. An empty count is written
        /// as "0". An exception stops the remaining rows; rows already updated stay updated and the
        /// grid is not reloaded.
        /// </summary>
        public void SincronizarCuotas()
        {
            try
            {
                for (int x = 0; x < (this.dataGridView1.Rows.Count - 1); x++)
                {
                    string id = this.dataGridView1.Rows[x].Cells["CEDULA"].Value.ToString();
                    string cuotasPagadas = LN.Logica.Select_CuotasPagadas(id);
                    if (string.IsNullOrEmpty(cuotasPagadas))
                    {
                        cuotasPagadas = "0";
                    }
                    LN.Logica.UpdateCuotas(id, cuotasPagadas);

                }
                MessageBox.Show("Las cuotas aplicadas han sido sincronizadas exitosamente", "Proceso Terminado");
                // Reloading also clears every tick column, because a new table is bound.
                AddCompletedDataToGrid();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Proceso Interrumpido");
                LogException(ex.ToString());
            }           
        }


        /// <summary>
        /// Runs the confirmation check, then for each row that is reviewed, marked for the file,
        /// bank-approved and not yet invoiced: creates the invoice, takes its number as the
        /// contract, creates the SKU record, sends the invoice frame and stores the full record.
        /// Each row has its own try, so a failing row shows a message, is logged, and the loop
        /// carries on. The grid is reloaded at the end whether the run completed or was cancelled.
        /// </summary>
        private void btnFacturaElectronica_Click(object sender, EventArgs e)
        {
            if (btnCheckCasillasFactura())
            {
                for (int i = 0; i < (this.dataGridView1.Rows.Count - 1); i++)
                {
                    // This rule differs from the bank file's in one tick: here the bank-approved
                    // tick has to be on.
                    if (bool.Parse(this.dataGridView1.Rows[i].Cells["REVISADO"].Value.ToString()) && bool.Parse(this.dataGridView1.Rows[i].Cells["GENERAR ARCHIVO"].Value.ToString()) && bool.Parse(this.dataGridView1.Rows[i].Cells["APROB BANCO"].Value.ToString()) && !bool.Parse(this.dataGridView1.Rows[i].Cells["FACTURA GENERADA"].Value.ToString()))
                    {
                        // Exceptions thrown by the logic-layer calls or the parsing in this block
                        // end only this row; mTrama catches its own exceptions and returns a
                        // status code instead.
                        try
                        {
                            string ID = this.dataGridView1.Rows[i].Cells["CEDULA"].Value.ToString();
                            string FirstName = this.dataGridView1.Rows[i].Cells["NOMBRE"].Value.ToString();
                            string LastName = this.dataGridView1.Rows[i].Cells["APELLIDO1"].Value.ToString();
                            string LastName2 = this.dataGridView1.Rows[i].Cells["APELLIDO2"].Value.ToString();
                            string CardNum = this.dataGridView1.Rows[i].Cells["TARJERA DÉBITO/CRÉDITO"].Value.ToString();
                            string DateCardExp = this.dataGridView1.Rows[i].Cells["FECHA VENC TARJETA"].Value.ToString();
                            string VoucherExp = this.dataGridView1.Rows[i].Cells["BOLETA"].Value.ToString();
                            string ModifDate = this.dataGridView1.Rows[i].Cells["FECHA MODIFICACIÓN"].Value.ToString();
                            string AmounCuo = this.dataGridView1.Rows[i].Cells["CANT CUOTAS"].Value.ToString();

                            string CostoCuo = "5";

                            // Removes every hyphen regardless of count. The null start brivinix +=
                            // acts as empty text, so "1-2345-6789" gives "123456789".
                            var segmIdentif = ID.Split('-');
                            // IDCorregida is used only for creating the invoice, while the
                            // paid-count query and the stored record use the original hyphenated
                            // ID.
                            string IDCorregida = null;
                            foreach (string value in segmIdentif)
                            {
                                IDCorregida += value;
                            }

                            string CC = null;

                            if (!string.IsNullOrWhiteSpace(CardNum))
                            {
                                // Only the last four characters of the card go to the invoice:
                                // "1234567890" gives "7890", and a shorter number such as "12" is
                                // kept whole because Math.Max keeps the start at 0.
                                CC += CardNum.Substring(Math.Max(0, CardNum.Length - 4));
                            }
                            else
                            {
                                // A blank card number is replaced by this fixed four-digit value
                                // for the invoice; the stored record still receives the blank
                                // CardNum.
                                CC = "1234";
                            }

                            // Full name as first name and both surnames separated by single
                            // spaces, passed with the amount, user, number and card digits to
                            // create the invoice.
                            string CN = FirstName + " " + LastName + " " + LastName2;

                            //Proceso para crear los datos de la fatura
                            int contrato = int.Parse(LN.Logica.CrearFactura(CostoCuo, USER, IDCorregida, CC, CN));
                            // The count is read before the new record is stored and stored as one
                            // more: empty gives "1", "2" gives "3".
                            string NumCuotasPagadas = LN.Logica.Select_CuotasPagadas(ID);
                            if (string.IsNullOrEmpty(NumCuotasPagadas))
                            {
                                NumCuotasPagadas = "1";
                            }
                            else
                            {
                                NumCuotasPagadas = (int.Parse(NumCuotasPagadas) + 1).ToString();
                            }

                            // The SKU record and the frame both depend on the contract number
                            // returned by CrearFactura, so they have to follow it.
                            LN.Logica.CrearWMSSKU(contrato.ToString(), USER);

                            //Creación de Trama y Envío
                            string trama = mTrama(contrato);
                            // An empty modification date is passed as the text "NULL".
                            LN.Logica.AlmacenarFacturaElectronica(ID, CardNum, LN.Logica.Select_Pedido(contrato.ToString()), contrato.ToString(), VoucherExp, CostoCuo, AmounCuo, NumCuotasPagadas, StringNull(ModifDate), DateCardExp, USER, trama, "F531");
                        }
                        catch(Exception ex)
                        {
                            // The row is left as it was in the grid; since the grid is reloaded
                            // afterwards, its ticks are cleared along with all others.
                            MessageBox.Show(ex.ToString(), "Proceso Interrumpido");
                            LogException(ex.ToString());
                        }
                    }
                }
                string mensaje = "Proceso Finalizado";
                MessageBox.Show(mensaje);
            }
            else
            {
                //cancelado, por operador
                string mensaje = "Proceso Cancelado";
                MessageBox.Show(mensaje);
            }
            // Runs after both branches, so even a cancelled run rebinds the grid and clears the
            // ticks.
            AddCompletedDataToGrid();
        }

        /// <summary>
        /// Maps null or empty to the four-letter text "NULL" and returns any other value unchanged,
        /// so "" becomes "NULL" and " " stays " ".
        /// </summary>
        public string StringNull(string valor)
        {
            if (string.IsNullOrEmpty(valor))
            {
                return "NULL";
            }
            else
            {
                return valor;
            }
        }

        //Crear Factura, Envío Trama y persistencia de datos en las respectivas tablas por Contrato
        private string mTrama(long pDocumento)
        {
            // Builds and sends one contract's electronic-invoice text frame to the web service and
            // returns a short status code saying how far it got. The call only happens when
            // parameter ETFE equals "S"; the frame is created and read back from the logic layer,
            // and the service URL comes from parameter URLF. Every exception is logged, recorded
            // against the contract and turned into a code, so this method never throws to its
            // caller. The returned code is what the invoice handler stores as the frame value.
            string sCAE = string.Empty;
            string sCodigoRetorno = string.Empty;
            string sCodigoControl = string.Empty;
            string sMensajeRetorno = string.Empty;
            string sXMLRetorno = string.Empty;
            string sURL = string.Empty;
            string rEstado = string.Empty;
            try
            {
                //Valida si el WS se encuentra disponible.
                sCodigoControl = LN.Logica.GetValueCGParameter("ETFE");
                // Any value other than exactly "S", including empty, returns "NS" without creating
                // a frame.
                if (sCodigoControl == "S")
                {
                    //Estructura de la trama INICIAL en Texto Plano
                    LN.Logica.CrearTrama(pDocumento.ToString());
                    DataTable tramaInicial = LN.Logica.ObtenerTramas(pDocumento.ToString());
                    DataSet dsTrama = new DataSet();
                    dsTrama.Tables.Add(tramaInicial);

                    // Only the first row of the read-back frame is sent; with no rows the result
                    // is "ND" and no service call is made.
                    if (dsTrama.Tables.Count > 0 && dsTrama.Tables[0].Rows.Count > 0)
                    {
                        //Obtiene la url para la instancia del WS
                        sURL = LN.Logica.GetValueCGParameter("URLF");

                        //Instancia del WS POST
                        WSAVD.WSFEBuilderSoapClient WSClient = new WSAVD.WSFEBuilderSoapClient();
                        // The endpoint address from the parameter replaces the client's configured
                        // address for this call.
                        WSClient.Endpoint.Address = new System.ServiceModel.EndpointAddress(sURL);

                        //Genera el XML con la respuesta de la petición al WS
                        sXMLRetorno = WSClient.procesarTextoPlano(dsTrama.Tables[0].Rows[0].ItemArray[2].ToString(), dsTrama.Tables[0].Rows[0].ItemArray[3].ToString(), dsTrama.Tables[0].Rows[0].ItemArray[4].ToString(), dsTrama.Tables[0].Rows[0].ItemArray[1].ToString(), dsTrama.Tables[0].Rows[0].ItemArray[0].ToString());

                        //Si el WS genera una respuesta valida
                        if (!string.IsNullOrEmpty(sXMLRetorno))
                        {
                            // The service answer is loaded as XML and read into a DataSet so its
                            // first table's first row can be picked apart by column position.
                            XmlDocument xmlDoc = new XmlDocument();
                            xmlDoc.XmlResolver = null;
                            xmlDoc.LoadXml(sXMLRetorno);
                            using (DataSet ds = new DataSet())
                            using (XmlNodeReader reader = new XmlNodeReader(xmlDoc))
                            {
                                // ReadXml infers tables from the XML structure, so the column
                                // positions used below depend on the element order of the answer.
                                ds.ReadXml(reader);
                                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                                {
                                    //Los valores más importantes CODIGORETORNO Y CAE
                                    sCodigoRetorno = ds.Tables[0].Rows[0].ItemArray[0].ToString();
                                    // Position 0 holds the return code and position 2 the message;
                                    // position 3 is read only when the code, with single quotes
                                    // removed, equals "S0001".
                                    sMensajeRetorno = ds.Tables[0].Rows[0].ItemArray[2].ToString();
                                    if (sCodigoRetorno.Replace("'", "") == "S0001")
                                    {
                                        sCAE = ds.Tables[0].Rows[0].ItemArray[3].ToString();
                                        rEstado = "FE";
                                    }
                                    else
                                    {
                                        sCAE = string.Empty;
                                        rEstado = "FP";
                                    }
                                }
                                else
                                {
                                    // An answer that parses but yields no table rows gives "SE".
                                    rEstado = "SE";
                                }

                            }
                        }
                        else
                        {
                            // An empty answer gives "NR"; the response is still stored below with
                            // empty code, message and XML.
                            rEstado = "NR";
                        }

                        //Update respuesta con el WS
                        //aqui se almacenan los datos en las tablas de ws
                        LN.Logica.AlmacenarRespuestaFE(pDocumento.ToString(), sCodigoRetorno.Replace("'", ""), sMensajeRetorno.Replace("'", ""), sXMLRetorno.Replace("'", ""), sCAE);

                    }
                    else
                    {
                        rEstado = "ND";
                    }

                }
                else
                {
                    rEstado = "NS";
                }
            }
            catch (System.TimeoutException exTimeOut)
            {
                // TimeoutException is caught before the general handler so a timeout gets its own
                // code "ET"; in the opposite order the general catch would take it first.
                LogException(exTimeOut.ToString());
                //REGISTRAR ERROR
                LN.Logica.RegistroError(pDocumento.ToString(), exTimeOut.Message.Replace("'", ""));
                rEstado = "ET";
            }
            catch (Exception ex)
            {
                // Any other failure, including errors from loading the XML or from storing the
                // response, is logged and recorded against the contract with single quotes
                // stripped, and gives "ER".
                LogException(ex.ToString());
                //REGISTRAR ERROR
                LN.Logica.RegistroError(pDocumento.ToString(), ex.Message.Replace("'", ""));
                rEstado = "ER";
            }
            // Status codes: "FE" accepted, "FP" other return code, "SE" no rows in answer, "NR"
            // empty answer, "ND" no frame rows, "NS" service switched off, "ET" timeout, "ER"
            // other error.
            return rEstado;
        }

        /// <summary>
        /// Appends the exception text to this form's log file, creating it with a header line on
        /// the first call. The file name holds the date and time of that first call, so one form
        /// instance writes to one file. If the folder is missing or writing fails, the error is
        /// shown in a message box and not rethrown.
        /// </summary>
        private void LogException(string Exception)
        {
            try
            {
                // The path is set only once per instance; later calls skip creation and only
                // append.
                if(ExceptionPath == null)
                {
                    DateTime today = System.DateTime.Now;
                    string year = today.Year.ToString();
                    string month = today.Month.ToString();
                    string day = today.Day.ToString();
                    // "hh-mm-ss tt" is a 12-hour time with the AM/PM designator, using hyphens
                    // because colons cannot appear in a file name.
                    string time = DateTime.Now.ToString("hh-mm-ss tt");
                    if (month.Length == 1)
                    {
                        month = "0" + month;
                    }
                    if (day.Length == 1)
                    {
                        day = "0" + day;
                    }
                    
                    ExceptionPath = "C:\\brateto\\Common\\EventLogBrivinix" + year + "-" + month + "-" + day + " " + time + ".txt";
                    if (!string.IsNullOrEmpty(ExceptionPath))
                    {
                        using (StreamWriter archivoTxt = File.CreateText(ExceptionPath))
                        {
                            archivoTxt.WriteLine("Excepciones de BRIVINIX");
                        }
                    }
                }
                if(!string.IsNullOrEmpty(ExceptionPath)){
                    // AppendText adds to the end of the existing file, so entries stay in the
                    // order they were logged.
                    using (StreamWriter archivoTxt = File.AppendText(ExceptionPath))
                    {
                        archivoTxt.WriteLine(Exception);
                    }
                }

            }
            catch (Exception e)
            {
                // Shown instead of thrown, so a failed log write never hides the original error
                // from the calling handler.
                MessageBox.Show(e.ToString(), "Proceso interrumpido");
            }
        }


    }
}
