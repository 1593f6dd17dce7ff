/*
 * Business-logic layer that turns each operation into a call on Conexion. Reads build SQL text
 * through Queries and run it either as a DataTable select or as a single-value select. Writes
 * describe a stored procedure with four parallel lists of names, values, Oracle types and
 * directions, and pass them to EjecutarProcedimientoAlmacenado, which forwards them to Conexion.
 * The lists are matched by index, so the Nth entry of each must describe the same parameter. Most
 * members are static and keep no state, but Add_ZunifyLog and Add_ZunifyWHRegister are instance
 * methods and need a Logica object; only CrearFactura asks for an output value back.
 */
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
        /// Returns the single value chosen by the query that Queries builds for pPARAMETER, as
        /// text.
        /// </summary>
        public static string GetValueCGParameter(string pPARAMETER)
        {
            return Conexion.EjecutarSelecResultadoUnico(Queries.GetValueCGParameter(pPARAMETER));
        }
        /// <summary>
        /// Stores the text REQ_RES through ADD_ZUNIFY_LOG; it is the only input the caller
        /// controls.
        /// </summary>
        public void Add_ZunifyLog(string REQ_RES)
        {
            string nombreProcedimiento = "ADD_ZUNIFY_LOG";
            List<string> nombresParametros = new List<string>();
            nombresParametros.Add("p_N_ID_ZUNIFY_TRAN");
            nombresParametros.Add("p_C_REQ_RES");
            nombresParametros.Add("p_C_ESTADO");
            nombresParametros.Add("p_C_USUARIO");
            nombresParametros.Add("p_C_JORNADA");

            // Apart from REQ_RES at index 1, all values are fixed: -5 at index 0 and the literals
            // RECIBIDO, WEBHOOK and ASYNC at indexes 2 to 4.
            List<Object> valores = new List<Object>();
            valores.Add(-5);
            valores.Add(REQ_RES);
            valores.Add("RECIBIDO");
            valores.Add("WEBHOOK");
            valores.Add("ASYNC");

            // The types line up with the names index for index: the Int32 at index 0 binds the -5,
            // and the four Varchar2 entries bind the texts.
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

            // Passes false for the output flag and discards the returned string, so the caller
            // gets nothing back from the procedure.
            EjecutarProcedimientoAlmacenado(nombreProcedimiento, nombresParametros, valores, tiposValores, direccionParametros, false);
        }

        /// <summary>
        /// Inserts one record through ADD_ZUNIFY_WH built from the six arguments, in the order they
        /// are declared.
        /// </summary>
        public string Add_ZunifyWHRegister(string transactionid, string chargecode, decimal amount, decimal discount, string currency, string terminalcode)
        {
            string nombreProcedimiento = "ADD_ZUNIFY_WH";
            List<string> nombresParametros = new List<string>();
            nombresParametros.Add("p_C_TRANSACTIONID");
            // The names are passed exactly as written, so any change to a spelling here changes
            // the parameter name the call sends.
            nombresParametros.Add("p_C_CHARCHECODE");
            nombresParametros.Add("p_N_AMOUNT");
            nombresParametros.Add("p_N_DISCOUNT");
            nombresParametros.Add("p_C_CURRENCY");
            nombresParametros.Add("p_C_TERMINALCODE");
            
            List<Object> valores = new List<Object>();
            valores.Add(transactionid);
            valores.Add(chargecode);
            // amount and discount are already decimal values, so this method binds them as
            // OracleDbType.Decimal without converting them from text.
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

            // Unlike Add_ZunifyLog, this method returns the call's result to the caller, even
            // though no output parameter is requested.
            return EjecutarProcedimientoAlmacenado(nombreProcedimiento, nombresParametros, valores, tiposValores, direccionParametros, false);
        }

        /// <summary>
        /// Runs the member query and returns all of its rows as a DataTable.
        /// </summary>
        public static DataTable GetMiembrosBrivinix()
        {
            return Conexion.EjecutarSelect(Queries.GetMiembrosBrivinix());
        }

        /// <summary>
        /// Both arguments go to Queries to build the query, and the rows come back as one
        /// DataTable.
        /// </summary>
        public static DataTable GetMiemFactElectBrivinix(string P_PARAMETRO, string P_VALOR)
        {
            return Conexion.EjecutarSelect(Queries.GetMiemFactElectBrivinix(P_PARAMETRO, P_VALOR));
        }

        /// <summary>
        /// Returns the rows of the query that Select_WMSDOCUMENTOS builds, with no filter argument.
        /// </summary>
        public static DataTable Select_WMSDOCUMENTOS()
        {
            return Conexion.EjecutarSelect(Queries.Select_WMSDOCUMENTOS());
        }

        /// <summary>
        /// Returns the rows that the query built for one CEDULA selects.
        /// </summary>
        public static DataTable Select_WMSCUOTAS(string CEDULA)
        {
            return Conexion.EjecutarSelect(Queries.Select_WMSCUOTAS(CEDULA));
        }

        /// <summary>
        /// Returns a single value as text for pCEDULA, not a table.
        /// </summary>
        public static string Select_CuotasPagadas(string pCEDULA)
        {
            return Conexion.EjecutarSelecResultadoUnico(Queries.Select_CuotasPagadas(pCEDULA));
        }

        /// <summary>
        /// Looks up a single value for a document number and returns it as text.
        /// </summary>
        public static string Select_Pedido(string pDOCUMENTO)
        {
            return Conexion.EjecutarSelecResultadoUnico(Queries.Select_Pedido(pDOCUMENTO));
        }

        /// <summary>
        /// Returns the rows that the query built for pNDOCUMENTO selects, as a DataTable.
        /// </summary>
        public static DataTable ObtenerTramas(string pNDOCUMENTO)
        {
            return Conexion.EjecutarSelect(Queries.ObtenerTramas(pNDOCUMENTO));
        }

        /// <summary>
        /// Creates the order and its invoice and returns the invoice's document number, the first
        /// (output) parameter.
        /// </summary>
        public static string CrearFactura(string pMONTO, string pUSUARIO, string pCEDULA, string pTARJETA, string pNOMBRE)
        {
            // p_N_DOCUMENTO comes first because it is the output parameter, and every list below
            // keeps it at index 0.
            List<string> nombresParametros = new List<string> { "p_N_DOCUMENTO", "p_N_MONTO", "p_C_USUARIO", "p_C_CEDULA", "p_C_TARJETA", "p_C_NOMBRE" };
            // The 0 only fills index 0 so that the values line up with the names. pMONTO arrives
            // as text but is declared Decimal at index 1.
            List<Object> valores = new List<Object> { 0, pMONTO, pUSUARIO, pCEDULA, pTARJETA, pNOMBRE };
            List<OracleDbType> tiposValores = new List<OracleDbType> { OracleDbType.Int64, OracleDbType.Decimal, OracleDbType.Varchar2, OracleDbType.Varchar2, OracleDbType.Varchar2, OracleDbType.Varchar2 };
            List<ParameterDirection> direccionParametros = new List<ParameterDirection> { ParameterDirection.Output, ParameterDirection.Input, ParameterDirection.Input, ParameterDirection.Input, ParameterDirection.Input, ParameterDirection.Input };
            // Passing true asks Conexion for the output value, and this method returns that string
            // unchanged.
            return EjecutarProcedimientoAlmacenado("BRIVINIX_CREAR_FACTURA", nombresParametros, valores, tiposValores, direccionParametros, true);
        }

        public static void CrearWMSSKU(string pDOCUMENTO, string pUSUARIO)
        {
            // pDOCUMENTO arrives as text but is declared Int64, so its text is expected to be a
            // whole number, such as the document number CrearFactura returns.
            List<string> nombresParametros = new List<string> { "p_N_DOCUMENTO", "p_C_USUARIO" };
            List<Object> valores = new List<Object> { pDOCUMENTO, pUSUARIO };
            List<OracleDbType> tiposValores = new List<OracleDbType> { OracleDbType.Int64, OracleDbType.Varchar2 };
            List<ParameterDirection> direccionParametros = new List<ParameterDirection> { ParameterDirection.Input, ParameterDirection.Input };
            EjecutarProcedimientoAlmacenado("BRIVINIX_CREAR_WMS_SKU", nombresParametros, valores, tiposValores, direccionParametros, false);
        }

        public static void CrearTrama(string pDOCUMENTO)
        {
            // Passes a single Input parameter, the document number bound as Int64.
            List<string> nombresParametros = new List<string> { "p_N_DOCUMENTO" };
            List<Object> valores = new List<Object> { pDOCUMENTO };
            List<OracleDbType> tiposValores = new List<OracleDbType> { OracleDbType.Int64 };
            List<ParameterDirection> direccionParametros = new List<ParameterDirection> { ParameterDirection.Input };
            EjecutarProcedimientoAlmacenado("FE_CREAR_TRAMA", nombresParametros, valores, tiposValores, direccionParametros, false);
        }

        /// <summary>
        /// Passes five Input parameters: the document number as Int64 and four texts, with the XML
        /// sent as Varchar2.
        /// </summary>
        public static void AlmacenarRespuestaFE(string pDOCUMENTO, string pCODIGORETORNO, string pMENSAJE, string pXML, string pCAE)
        {
            List<string> nombresParametros = new List<string> { "p_N_DOCUMENTO", "p_C_CODIGO_RETORNO", "p_C_MENSAJE", "p_C_XML", "p_C_CAE" };
            List<Object> valores = new List<Object> { pDOCUMENTO, pCODIGORETORNO, pMENSAJE, pXML, pCAE };
            List<OracleDbType> tiposValores = new List<OracleDbType> { OracleDbType.Int64, OracleDbType.Varchar2, OracleDbType.Varchar2, OracleDbType.Varchar2, OracleDbType.Varchar2 };
            List<ParameterDirection> direccionParametros = new List<ParameterDirection> { ParameterDirection.Input, ParameterDirection.Input, ParameterDirection.Input, ParameterDirection.Input, ParameterDirection.Input };
            EjecutarProcedimientoAlmacenado("FE_ALMACENAR_RESPUESTA", nombresParametros, valores, tiposValores, direccionParametros, false);
        }

        public static void RegistroError(string pDOCUMENTO, string pMENSAJE)
        {
            // Sends the document number and the message text to FE_REGISTRO_ERROR and ignores the
            // returned string.
            List<string> nombresParametros = new List<string> { "p_N_DOCUMENTO", "p_C_MENSAJE" };
            List<Object> valores = new List<Object> { pDOCUMENTO, pMENSAJE };
            List<OracleDbType> tiposValores = new List<OracleDbType> { OracleDbType.Int64, OracleDbType.Varchar2 };
            List<ParameterDirection> direccionParametros = new List<ParameterDirection> { ParameterDirection.Input, ParameterDirection.Input };
            EjecutarProcedimientoAlmacenado("FE_REGISTRO_ERROR", nombresParametros, valores, tiposValores, direccionParametros, false);
        }

        /// <summary>
        /// Stores one electronic invoice of a membership installment. The text "NULL" in any value
        /// is stored as a database null; dates are day/month/year text.
        /// </summary>
        public static void AlmacenarFacturaElectronica(string pCEDULA, string pTARJETA, string pPEDIDO, string pFACTURA, string pBOLETA, string pMONTO_CUOTA, string pTOTAL_CUOTAS, string pTOTAL_CUOTAS_PAGADAS, string pFECHA_MEMB, string pFECHA_VENCE, string pUSUARIO, string pESTADO, string pSERIE)
        {
            // The call uses thirteen parameters, and the names, values and types must stay in this
            // same order.
            List<string> nombresParametros = new List<string> { "p_C_CEDULA", "p_C_TARJETA", "p_N_PEDIDO", "p_N_FACTURA", "p_N_BOLETA", "p_N_MONTO_CUOTA", "p_N_TOTAL_CUOTAS", "p_N_TOTAL_CUOTAS_PAGADAS", "p_D_FECHA_MEMB", "p_D_FECHA_VENCE", "p_C_USUARIO", "p_C_ESTADO", "p_C_SERIE" };
            List<Object> valores = new List<Object> { pCEDULA, pTARJETA, pPEDIDO, pFACTURA, pBOLETA, pMONTO_CUOTA, pTOTAL_CUOTAS, pTOTAL_CUOTAS_PAGADAS, pFECHA_MEMB, pFECHA_VENCE, pUSUARIO, pESTADO, pSERIE };
            // By index, positions 2 and 3 are Int64, 5 is Decimal and 6 and 7 are Int32. The two
            // dates at 8 and 9 are Varchar2, so they travel as text.
            List<OracleDbType> tiposValores = new List<OracleDbType> { OracleDbType.Varchar2, OracleDbType.Varchar2, OracleDbType.Int64, OracleDbType.Int64, OracleDbType.Varchar2, OracleDbType.Decimal, OracleDbType.Int32, OracleDbType.Int32, OracleDbType.Varchar2, OracleDbType.Varchar2, OracleDbType.Varchar2, OracleDbType.Varchar2, OracleDbType.Varchar2 };
            List<ParameterDirection> direccionParametros = new List<ParameterDirection>();
            // Adds one Input per name, so the direction list always matches the length of the name
            // list, which is 13 here.
            for (int i = 0; i < nombresParametros.Count; i++)
            {
                direccionParametros.Add(ParameterDirection.Input);
            }
            EjecutarProcedimientoAlmacenado("BRIVINIX_ALMACENAR_FACT_ELECT", nombresParametros, valores, tiposValores, direccionParametros, false);
        }

        /// <summary>
        /// pCUOTAS_PAGADAS arrives as text and is bound as Int32 for the given CEDULA.
        /// </summary>
        public static void UpdateCuotas(string pCEDULA, string pCUOTAS_PAGADAS)
        {
            List<string> nombresParametros = new List<string> { "p_C_CEDULA", "p_N_CANT_CUOTAS_PAGADAS" };
            List<Object> valores = new List<Object> { pCEDULA, pCUOTAS_PAGADAS };
            List<OracleDbType> tiposValores = new List<OracleDbType> { OracleDbType.Varchar2, OracleDbType.Int32 };
            List<ParameterDirection> direccionParametros = new List<ParameterDirection> { ParameterDirection.Input, ParameterDirection.Input };
            EjecutarProcedimientoAlmacenado("BRIVINIX_UPDATE_CUOTAS", nombresParametros, valores, tiposValores, direccionParametros, false);
        }

        /// <summary>
        /// Every procedure call in this class goes through this method, which passes all four lists
        /// and the output flag to Conexion unchanged.
        /// </summary>
        public static String EjecutarProcedimientoAlmacenado(String sp_nombre, List<String> nombresParametros, List<Object> valores, List<OracleDbType> tiposValores, List<ParameterDirection> direccionParametros, Boolean tieneVariableSalida)
        {
            return Conexion.EjecutarProcedimientoAlmacenado(sp_nombre, nombresParametros, valores, tiposValores, direccionParametros, tieneVariableSalida);
        }


        /// <summary>
        /// Returns the long value that Conexion.WMS_S_DOCUMENTO produces, without changing it.
        /// </summary>
        public static long WMS_S_DOCUMENTO()
        {
            return Conexion.WMS_S_DOCUMENTO();
        }
    }
}
