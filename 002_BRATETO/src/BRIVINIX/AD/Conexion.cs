/*
 * Runs SQL against an Oracle database through one connection string built once from static fields,
 * with host and password optionally taken from environment variables. Each public method opens its
 * own connection and disposes it before returning, so no connection is shared between calls.
 * Select results come back either as a DataTable whose columns are built from the reader's schema
 * or as a single string, and a stored procedure can return the value of its first parameter.
 * Procedure failures are appended to a log file whose path is fixed on the first logged exception
 * and reused afterwards.
 */
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace BRIVINIX.AD
{
    public class Conexion
    {
        private static string UserID = "BRATETO";
        /// <summary>
        /// The environment variables here and for the host are read once, when the type is first
        /// used, so later changes to them do not reach the connection string.
        /// </summary>
        private static string Password = Environment.GetEnvironmentVariable("BRATETO_DB_PASSWORD") ?? "<password>";
        private static string ServiceName = "POS";
        private static string Host = Environment.GetEnvironmentVariable("BRATETO_DB_HOST") ?? "192.168.1.180";
        private static string Port = "1521";

        /// <summary>
        /// Static initializers run in declaration order, so this must stay below the fields it
        /// concatenates; placed above them it would see them unset.
        /// </summary>
        private static string oradb = "Data Source = (DESCRIPTION =" + "(ADDRESS =(PROTOCOL = TCP)(HOST = " + Host + ")(PORT = " + Port + "))" +
            "(CONNECT_DATA =(SERVER = dedicated)(SERVICE_NAME = " + ServiceName + ")));User Id = " + UserID + "; Password = " + Password + ";";

        /// <summary>
        /// Null until the first logged exception, then holds the log file path for the rest of the
        /// process.
        /// </summary>
        static string ExceptionPath;

        /// <summary>
        /// Runs a full select on the default table and discards the rows, so a failure to connect
        /// or to query reaches the caller as an exception.
        /// </summary>
        public static void Conectar()
        {
            EjecutarSelect("SELECT * FROM BRIVINIX_FIDELIZA_CLIENTE");
        }

        public static DataTable EjecutarSelect(string select = "SELECT * FROM BRIVINIX_FIDELIZA_CLIENTE")
        {
            using OracleConnection conn = new OracleConnection(oradb);
            conn.Open();
            using OracleCommand cmd = new OracleCommand();
            cmd.Connection = conn;
            cmd.CommandText = select;
            cmd.CommandType = CommandType.Text;
            using OracleDataReader reader = cmd.ExecuteReader();
            // Each schema row describes one result column; the column name is taken from its first
            // field and the .NET type name from its twelfth, resolved with Type.GetType.
            DataTable dt = reader.GetSchemaTable();
            DataTable dtTable = new DataTable("Data");

            foreach (DataRow row in dt.Rows)
            {
                dtTable.Columns.Add(row.ItemArray[0].ToString(), Type.GetType(row.ItemArray[11].ToString()));
            }
            while (reader.Read())
            {
                object[] values = new object[reader.FieldCount];
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    if (reader[i] != null)
                        values[i] = reader[i];
                }

                // With acceptChanges true the row is added as unchanged, and since the table has
                // no primary key every reader row is appended rather than merged.
                dtTable.LoadDataRow(values, true);
            }
            return dtTable;
        }

        /// <summary>
        /// Every column of every row overwrites resultado in turn, so the result is the last column
        /// of the last row as text: a single row (1, 2) gives "2", and no rows gives an empty
        /// string.
        /// </summary>
        public static string EjecutarSelecResultadoUnico(string select = "SELECT * FROM BRIVINIX_FIDELIZA_CLIENTE")
        {
            string resultado = string.Empty;

            using OracleConnection conn = new OracleConnection(oradb);
            conn.Open();
            using OracleCommand cmd = new OracleCommand();
            cmd.Connection = conn;
            cmd.CommandText = select;
            cmd.CommandType = CommandType.Text;
            using OracleDataReader reader = cmd.ExecuteReader();
            DataTable dt = reader.GetSchemaTable();
            DataTable dtTable = new DataTable("Data");

            foreach (DataRow row in dt.Rows)
            {
                dtTable.Columns.Add(row.ItemArray[0].ToString(), Type.GetType(row.ItemArray[11].ToString()));
            }
            while (reader.Read())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    if (reader[i] != null)
                        resultado = reader[i].ToString();
                }
            }
            return resultado;
        }

        /// <summary>
        /// The four lists are parallel and read by position, so each must hold at least
        /// nombresParametros.Count entries.
        /// </summary>
        public static string EjecutarProcedimientoAlmacenado(string sp_nombre, List<string> nombresParametros, List<dynamic> valores
            , List<OracleDbType> tiposValores, List<ParameterDirection> direccionParametros, bool tieneVariableSalida)
        {
            string retorno = string.Empty;
            try
            {
                using (var conn = new OracleConnection(oradb))
                {
                    conn.Open();
                    OracleCommand cmd = new OracleCommand(sp_nombre, conn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    for (int i = 0; i < nombresParametros.Count; i++)
                    {
                        // A value whose text is exactly "NULL" is sent as DBNull and is also
                        // replaced with DBNull in the caller's valores list.
                        if ((valores[i].ToString() != "NULL"))
                        {
                            cmd.Parameters.Add(new OracleParameter("@" + nombresParametros[i], tiposValores[i], (valores[i]), direccionParametros[i]));

                        }
                        else
                        {
                            valores[i] = DBNull.Value;
                            cmd.Parameters.Add(new OracleParameter("@" + nombresParametros[i], tiposValores[i], valores[i], direccionParametros[i]));
                        }
                    }
                    using (var reader = cmd.ExecuteReader())
                    {
                        // Only parameter 0 is read back, so an output parameter must come first in
                        // the lists; its value is read after ExecuteReader has run the procedure.
                        if(tieneVariableSalida)
                        { 
                            if (cmd.Parameters.Count > 0)
                            {
                                retorno = cmd.Parameters[0].Value.ToString();
                            }
                        }

                        while (reader.Read())
                        {

                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The error is logged and then rethrown with its original stack trace, so callers
                // still see the failure.
                LogException(e.ToString());
                throw;
            }
            return retorno;
        }

        /// <summary>
        /// Fetches the next value of the WMS_S_DOCUMENTO sequence; any failure, including on open,
        /// returns -1 instead of throwing, so callers must check for it.
        /// </summary>
        public static Int64 WMS_S_DOCUMENTO()
        {
            OracleConnection conn = new OracleConnection(oradb);
            try
            {
                conn.Open();
                OracleCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "select WMS_S_DOCUMENTO.nextval from dual";
                Int64 DOCUMENTO = Convert.ToInt64(cmd.ExecuteScalar());
                conn.Close();
                conn.Dispose();
                return DOCUMENTO;
            }
            catch (Exception)
            {
                conn.Close();
                conn.Dispose();
                return -1;
            }
        }

        private static void LogException(String Exception)
        {
            // Any error while creating or writing the log is caught and dropped, so logging does
            // not replace the exception being reported.
            try
            {
                // The path is built and the file created with a header line only on the first
                // call; later calls append to that same file.
                if (ExceptionPath == null)
                {
                    ExceptionPath = "";
                    DateTime dtm = DateTime.Now;

                    string strYear = dtm.Year.ToString();
                    string strMonth = dtm.Month.ToString();
                    string strDay = dtm.Day.ToString();
                    // Twelve-hour time with the culture's AM/PM designator and hyphens, since
                    // colons are not allowed in Windows file names.
                    string strTime = DateTime.Now.ToString("hh-mm-ss tt");

                    // Month and day are padded to two digits: month 3 becomes "03" and day 9
                    // becomes "09".
                    if (strMonth.Length == 1)
                    {
                        strMonth = "0" + strMonth;
                    }
                    if (strDay.Length == 1)
                    {
                        strDay = "0" + strDay;
                    }

                    ExceptionPath += @"C:\brateto\Common\EventLogBrivinix" + strYear + "-" + strMonth + "-" + strDay + " " + strTime + ".txt";

                    if (!String.IsNullOrEmpty(ExceptionPath))
                    {
                        using (StreamWriter sw = File.CreateText(ExceptionPath))
                        {
                            sw.WriteLine("Excepciones de BRIVINIX");
                        }
                    }
                }

                if (!String.IsNullOrEmpty(ExceptionPath))
                    using (StreamWriter sw = File.AppendText(ExceptionPath))
                    {
                        sw.WriteLine(Exception);
                    }
            }
            catch (Exception)
            {
            }
        }
    }
}
