using BRIVINIX.AD;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;

namespace BRATETO.LN
{
    public class Logica
    {
        /// <summary>
        /// Returns a single value for the given configuration parameter name.
        /// </summary>
        public static string GetValueCGParameter(string pPATAMETER)
        {
            return Conexion.EjecutarSelecResultadoUnico(Queries.GetValueCGParameter(pPATAMETER));
        }
        public void Add_ZunifyLog(string REQ_RES)
        {
            // Logs one incoming webhook request or response body; nothing is returned to the
            // caller.
            string nombreProcedimiento = "ADD_ZUNIFY_LOG";
            List<string> nombresParametros = new List<string>();
            nombresParametros.Add("p_N_ID_ZUNIFY_TRAN");
            nombresParametros.Add("p_C_REQ_RES");
            nombresParametros.Add("p_C_ESTADO");
            nombresParametros.Add("p_C_USUARIO");
            nombresParametros.Add("p_C_JORNADA");

            // Values are bound by position, so this list must stay in the same order and count as
            // the names and types lists.
            List<Object> valores = new List<Object>();
            // Every log row is written with the fixed transaction id -5 and the fixed state, user
            // and session values below; only the payload varies per call.
            valores.Add(-5);
            valores.Add(REQ_RES);
            valores.Add("RECIBIDO");
            valores.Add("WEBHOOK");
            valores.Add("ASYNC");

            List<OracleDbType> tiposValores = new List<OracleDbType> {
                                                        OracleDbType.Int32,
                                                        OracleDbType.Varchar2,
                                                        OracleDbType.Varchar2,
                                                        OracleDbType.Varchar2,
                                                        OracleDbType.Varchar2
                                                    };

            List<ParameterDirection> direccionParametros = new List<ParameterDirection>();
            direccionParametros.Add(ParameterDirection.Input);
            direccionParametros.Add(ParameterDirection.Input);
            direccionParametros.Add(ParameterDirection.Input);
            direccionParametros.Add(ParameterDirection.Input);
            direccionParametros.Add(ParameterDirection.Input);

            EjecutarProcedimientoAlmacenado(nombreProcedimiento, nombresParametros, valores, tiposValores, direccionParametros, false);
        }

        /// <summary>
        /// Records one webhook charge through the stored procedure and returns whatever the
        /// connection layer yields, since no output parameter is requested.
        /// </summary>
        public string Add_ZunifyWHRegister(string transactionid, string chargecode, decimal amount, decimal discount, string currency, string terminalcode)
        {
            string nombreProcedimiento = "ADD_ZUNIFY_WH";
            List<string> nombresParametros = new List<string>();
            nombresParametros.Add("p_C_TRANSACTIONID");
            nombresParametros.Add("p_C_CHARCHECODE");
            nombresParametros.Add("p_N_AMOUNT");
            nombresParametros.Add("p_N_DISCOUNT");
            nombresParametros.Add("p_C_CURRENCY");
            nombresParametros.Add("p_C_TERMINALCODE");
            
            // Order must match the parameter names above; amount and discount are passed as
            // decimals and bound as Oracle Decimal, so no floating-point rounding is introduced
            // here.
            List<Object> valores = new List<Object>();
            valores.Add(transactionid);
            valores.Add(chargecode);
            valores.Add(amount);
            valores.Add(discount);
            valores.Add(currency);
            valores.Add(terminalcode);

            List<OracleDbType> tiposValores = new List<OracleDbType> {
                                                        OracleDbType.Varchar2,
                                                        OracleDbType.Varchar2,
                                                        OracleDbType.Decimal,
                                                        OracleDbType.Decimal,
                                                        OracleDbType.Varchar2,
                                                        OracleDbType.Varchar2
                                                    };

            List<ParameterDirection> direccionParametros = new List<ParameterDirection>();
            direccionParametros.Add(ParameterDirection.Input);
            direccionParametros.Add(ParameterDirection.Input);
            direccionParametros.Add(ParameterDirection.Input);
            direccionParametros.Add(ParameterDirection.Input);
            direccionParametros.Add(ParameterDirection.Input);
            direccionParametros.Add(ParameterDirection.Input);

            // The false flag means no output variable is expected from the procedure.
            return EjecutarProcedimientoAlmacenado(nombreProcedimiento, nombresParametros, valores, tiposValores, direccionParametros, false);
        }

        /// <summary>
        /// The five lists are parallel: entry i of each describes the same parameter, so they must
        /// have equal length and matching order.
        /// </summary>
        public static String EjecutarProcedimientoAlmacenado(String sp_nombre, List<String> nombresParametros, List<Object> valores, List<OracleDbType> tiposValores, List<ParameterDirection> direccionParametros, Boolean tieneVariableSalida)
        {
            return Conexion.EjecutarProcedimientoAlmacenado(sp_nombre, nombresParametros, valores, tiposValores, direccionParametros, tieneVariableSalida);
        }


        /// <summary>
        /// Returns the next document number from the sequence, so each call consumes a value.
        /// </summary>
        public static long WMS_S_DOCUMENTO()
        {
            return Conexion.WMS_S_DOCUMENTO();
        }
    }
}
