/*
 * Runs SQL text and stored procedures against an Oracle database, and each call opens and closes
 * its own connection from one connection string built once from static settings. Query results
 * come back either as a DataTable or as a single string. Stored procedure output comes back as the
 * value of the first parameter, and a sequence's next value can be fetched. Errors from stored
 * procedure calls are appended to a timestamped text file whose path is fixed on the first error
 * and reused for the rest of the process.
 */
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace BRATETO.DB
{
    public class Conexion
    {
        private static string UserID = "BRATETO";
        /// <summary>
        /// Password and host come from environment variables when they are set, and otherwise fall
        /// back to fixed defaults.
        /// </summary>
        private static string Password = Environment.GetEnvironmentVariable("BRATETO_DB_PASSWORD") ?? "YOUR_PASSWORD";
        private static string ServiceName = "POS";
        private static string Host = Environment.GetEnvironmentVariable("BRATETO_DB_HOST") ?? "192.168.1.180";
        private static string Port = "1521";
        /// <summary>
        /// Static initializers run in textual order, so Host, Port, ServiceName, UserID and
        /// Password must stay declared above this field or they would still be null when
        /// concatenated here.
        /// </summary>
        private static string oradb = "Data Source = "
        + "(DESCRIPTION =" +
        "(ADDRESS =" +
        "(PROTOCOL = TCP)" +
        "(HOST = " + Host + ")" +
        "(PORT = " + Port + "))" +
        "(CONNECT_DATA =" +
        "(SERVER = dedicated)" +
        "(SERVICE_NAME = " + ServiceName + ")));" +
        "User Id = " + UserID + "; Password = " + Password + ";";

        /// <summary>
        /// Stays null until the first logged exception; after that, every later log line goes to
        /// that same file.
        /// </summary>
        private static string ExceptionPath;

        public static void Conectar()
        {
        }

        /// <summary>
        /// One column is added per schema row, named from the schema row's first item and typed
        /// from the type name in its item 11; each data row's values are then copied in column
        /// order.
        /// </summary>
        public static DataTable EjecutarSelect(string select)
        {
            using var con = new OracleConnection(oradb);
            con.Open();
            using var cmd = new OracleCommand();
            cmd.Connection = con;
            cmd.CommandText = select;
            cmd.CommandType = CommandType.Text;
            using OracleDataReader rdr = cmd.ExecuteReader();
            DataTable schema = rdr.GetSchemaTable();
            DataTable thisDataTable = new DataTable("Data");
            foreach (DataRow r in schema.Rows)
            {
                thisDataTable.Columns.Add(r.ItemArray[0].ToString(), Type.GetType(r.ItemArray[11].ToString()));
            }
            while (rdr.Read())
            {
                var oRow = new object[rdr.FieldCount];
                for (int i = 0; i < rdr.FieldCount; i++)
                {
                    // Database nulls arrive as DBNull.Value, which is not null, so they are stored
                    // in the row as DBNull.
                    if (rdr[i] != null) oRow[i] = rdr[i];
                }
                // Passing true accepts the row as Unchanged; the table has no primary key, so each
                // call adds a new row rather than updating an existing one.
                thisDataTable.LoadDataRow(oRow, true);
            }

            return thisDataTable;
        }

        /// <summary>
        /// Returns the text of the last non-null field of the last row read, so a single-value
        /// query yields that value; a query with no rows yields an empty string.
        /// </summary>
        public static string EjecutarSelecResultadoUnico(string select)
        {
            var valor = string.Empty;
            using var con = new OracleConnection(oradb);
            con.Open();
            using var cmd = new OracleCommand();
            cmd.Connection = con;
            cmd.CommandText = select;
            cmd.CommandType = CommandType.Text;
            using OracleDataReader rdr = cmd.ExecuteReader();
            DataTable schema = rdr.GetSchemaTable();
            DataTable thisDataTable = new DataTable("Data");
            foreach (DataRow r in schema.Rows)
            {
                thisDataTable.Columns.Add(r.ItemArray[0].ToString(), Type.GetType(r.ItemArray[11].ToString()));
            }
            while (rdr.Read())
            {
                for (int i = 0; i < rdr.FieldCount; i++)
                {
                    if (rdr[i] != null) valor = rdr[i].ToString();
                }
            }

            return valor;
        }

        /// <summary>
        /// The five lists are read in parallel by index up to the count of names, so each list must
        /// have at least that many items.
        /// </summary>
        public static string EjecutarProcedimientoAlmacenado(string sp_nombre, List<string> nombresParametros, List<object> valores, List<OracleDbType> tiposValores, List<ParameterDirection> direccionParametros, bool tieneVariableSalida)
        {
            var resultado = string.Empty;

            // Any failure is logged, and the exception text is appended to the returned string, so
            // an error and an output value both come back as plain text.
            try
            {
                using (var conexion = new OracleConnection(oradb))
                {
                    conexion.Open();
                    var cmd = new OracleCommand(sp_nombre, conexion);
                    cmd.CommandType = CommandType.StoredProcedure;

                    for (int i = 0; i < nombresParametros.Count; i++)
                    {
                        // A value whose text is exactly "NULL" is sent as DBNull.Value, and the
                        // caller's list is changed in place to hold it.
                        if (valores[i].ToString() != "NULL")
                        {
                            cmd.Parameters.Add(new OracleParameter("@" + nombresParametros[i], tiposValores[i], valores[i], direccionParametros[i]));
                        }
                        else
                        {
                            valores[i] = DBNull.Value;
                            cmd.Parameters.Add(new OracleParameter("@" + nombresParametros[i], tiposValores[i], valores[i], direccionParametros[i]));
                        }
                    }

                    using (OracleDataReader dr = cmd.ExecuteReader())
                    {
                        // Only the first parameter is read as output, so the output parameter must
                        // come first in the lists; it is read once the reader has been opened.
                        if (tieneVariableSalida) { if (cmd.Parameters.Count > 0) { resultado = cmd.Parameters[0].Value.ToString(); } }
                        while (dr.Read())
                        {

                        }

                    }
                }
            }
            catch (Exception ex) { LogException(ex.ToString()); return resultado + ex.ToString(); }

            return resultado;
        }

        /// <summary>
        /// Returns the next value of the WMS_S_DOCUMENTO sequence, or -1 on any failure, so callers
        /// must check for -1 before using the result.
        /// </summary>
        public static long WMS_S_DOCUMENTO()
        {
            var oConnectionInicial = new OracleConnection(oradb);
            try
            {
                oConnectionInicial.Open();
                var oCmdDocumento = oConnectionInicial.CreateCommand();
                oCmdDocumento.CommandType = CommandType.Text;
                oCmdDocumento.CommandText = "select WMS_S_DOCUMENTO.nextval from dual";
                var documento = Convert.ToInt64(oCmdDocumento.ExecuteScalar());
                oConnectionInicial.Close();
                oConnectionInicial.Dispose();
                return documento;
            }
            catch (Exception)
            {
                oConnectionInicial.Close();
                oConnectionInicial.Dispose();
                return -1;
            }
        }

        /// <summary>
        /// On the first call, builds the file name by appending the local date and time to a base
        /// path, creates the file with a header line, and then appends the text; later calls only
        /// append.
        /// </summary>
        private static void LogException(string Exception)
        {
            try
            {
                if (ExceptionPath == null)
                {
                    ExceptionPath = @"C:\brateto\Common\EventZunifyWebHook";
                    
                    var date = DateTime.Now;
                    string year = date.Year.ToString();
                    string month = date.Month.ToString();
                    string day = date.Day.ToString();
                    // "hh" is a 12-hour clock, so the "tt" designator is what tells morning from
                    // afternoon in the file name.
                    string hour = DateTime.Now.ToString("hh-mm-ss tt");
                    // Pads single digits so that, for example, month 3 and day 7 become "03" and
                    // "07".
                    if(month.Length == 1)
                    {
                        month = "0" + month;
                    }
                    if (day.Length == 1)
                    {
                        day = "0" + day;
                    }
                    ExceptionPath += year + "-" + month + "-" + day + " " + hour + ".txt";
                    if (!string.IsNullOrEmpty(ExceptionPath))
                    {
                        using (var sw = File.CreateText(ExceptionPath))
                        {
                            sw.WriteLine("Excepciones de Zunify Webhook");
                        }
                    }
                }
                if (!string.IsNullOrEmpty(ExceptionPath))
                {
                    using (var sw = File.AppendText(ExceptionPath))
                    {
                        sw.WriteLine(Exception);
                    }
                }
            }
            catch (Exception e)
            {
                // Failures while logging are only written to the console, so logging never throws
                // back into the caller's catch block.
                Console.WriteLine(e.Message);
            }

        }
    }
}
