/*
 * Builds Oracle SQL statements as plain strings; nothing here opens a connection or runs a query.
 * Caller values are spliced into the text through three private helpers: Escapar for quoted text
 * literals, Numero for numeric literals, and Identificador for the one column name a caller can
 * choose. Most builders are fixed text or take one value, while Select_Authentificator and
 * GetMiemFactElectBrivinix pick their filter from an argument.
 */
using Oracle.ManagedDataAccess.Client;
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace BRIVINIX.AD
{
    public class Queries
    {
        /// <summary>
        /// Doubles each single quote so the value stays inside a quoted literal: ab'c becomes
        /// ab''c. Null is returned as null.
        /// </summary>
        private static string Escapar(string valor)
        {
            return valor == null ? null : valor.Replace("'", "''");
        }

        /// <summary>
        /// Parses with the invariant culture and NumberStyles.Number, then prints the number back,
        /// so only a number reaches the SQL: " 1,234.50" becomes "1234.50"; non-numeric text throws
        /// FormatException and null throws ArgumentNullException.
        /// </summary>
        private static string Numero(string valor)
        {
            decimal numero = decimal.Parse(valor, NumberStyles.Number, CultureInfo.InvariantCulture);
            return numero.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Accepts a name starting with a letter followed by letters, digits, _, $ or #, optionally
        /// qualified by one dot, such as f.N_FACTURA; a space, a quote or a second dot makes it
        /// throw ArgumentException.
        /// </summary>
        private static string Identificador(string nombre)
        {
            if (nombre == null || !Regex.IsMatch(nombre, @"^[A-Za-z][A-Za-z0-9_$#]*(\.[A-Za-z][A-Za-z0-9_$#]*)?$"))
                throw new ArgumentException("Nombre de columna no válido.", "nombre");
            return nombre;
        }

        public static string Select_Brivinix_Fideliza()
        {
            return "SELECT * FROM BRIVINIX_FIDELIZA_CLIENTE";
        }

        public static string Select_Authentificator(string user, string password, int mode)
        {
            switch (mode)
            {
                // Mode 1 matches both the user name and the password in WMS_USUARIOS; mode 2
                // checks only that the user holds the CAJEROS role.
                case 1:
                    return @"
                        SELECT      c.USUARIO 
                        FROM        WMS_USUARIOS c 
                        WHERE       c.USUARIO = '" + Escapar(user) + @"' AND c.PASSWORD = '" + Escapar(password) + @"'";
                case 2:
                    return @"
                        SELECT      c.USER_ID 
                        FROM        CG_USER_ROLES c 
                        WHERE       c.USER_ID = '" + Escapar(user) + @"' AND c.ROLE = 'CAJEROS'";
            }
            // Any other mode returns the text NULL rather than a query.
            return "NULL";
        }

        public static string GetMiembrosBrivinix()
        {
            return @"SELECT          c.C_CEDULA,
                                c.C_TARJETA_PAGO,
                                c.D_FEC_VEN_TAR_PAGO,
                                c.C_BOLETA,
                                c.D_FEC_MODIF,
                                c.N_CANT_CUOTAS,
                                c.N_CANT_CUOTAS_PAGADAS,
                                c.N_MONTO_CUOTA,
                                f.NOMBRE,
                                f.APELLIDO1,
                                f.APELLIDO2
                FROM  brivinix_membresia_cuotas c, wms_clientes_pts f
                WHERE f.CEDULA = c.C_CEDULA
                AND c.N_PAGO_CONTADO = 0";
        }

        public static string Select_Pedido( string pDOCUMENTO )
        {
            return @"SELECT d.DOCUMENTO_PADRE FROM WMS_DOCUMENTOS d WHERE d.DOCUMENTO = " + Numero(pDOCUMENTO);
        }

        public static string Select_CuotasPagadas(string pCEDULA)
        {
            // MAX yields one row even when no rows match, with a null value in that case.
            return @"SELECT MAX(d.N_TOTAL_CUOTAS_PAGADAS) FROM BRIVINIX_MEMBRESIA_FACT_ELECT d WHERE d.C_CEDULA = '" + Escapar(pCEDULA) + "'";
        }

        public static string Select_WMSDOCUMENTOS()
        {
            // The left join with the null test keeps only F531 documents of type F that have no
            // matching row in brivinix_membresia_fact_elect.
            return @"
                        SELECT  w.DIRECCION2 AS CEDULA,
                                w.DOCUMENTO AS FACTURA,
                                w.DOCUMENTO_PADRE AS PEDIDO,
                                w.CREADO_POR
                                from wms_documentos w
                                left join brivinix_membresia_fact_elect f
                                on w.DOCUMENTO = f.N_FACTURA
                                where w.SERIE = 'F531'
                                AND w.TIPO_DOCUMENTO = 'F'
                                AND f.N_FACTURA is null
                ";
        }

        public static string Select_WMSCUOTAS(string CEDULA)
        {
            return @"
                        SELECT          
                                c.C_TARJETA_PAGO AS TARJETA,
                                c.D_FEC_VEN_TAR_PAGO AS VENCE,
                                c.C_BOLETA AS BOLETA,
                                c.N_CANT_CUOTAS AS TOTAL_CUOTAS
                                FROM  brivinix_membresia_cuotas c
                                WHERE c.C_CEDULA = '" + Escapar(CEDULA) + "'";
        }

        public static string GetMiemFactElectBrivinix( string P_PARAMETRO, string P_VALOR )
        {
            // The column name is checked before use because it goes into the SQL unquoted.
            P_PARAMETRO = Identificador(P_PARAMETRO);
            // Only the exact, case-sensitive text f.N_FACTURA is treated as numeric; any other
            // column gets a quoted literal, so ("f.C_CEDULA", "123") ends the query with
            // f.C_CEDULA = '123'.
            if (P_PARAMETRO.Equals("f.N_FACTURA")){ P_VALOR = Numero(P_VALOR); }
            else{ P_VALOR = "'" + Escapar(P_VALOR) + "'"; }
            return @"
               SELECT  f.C_CEDULA,
                        w.NOMBRE,
                        w.APELLIDO1,
                        w.APELLIDO2,
                        f.C_TARJETA,
                        f.D_FECHA_VENCE,
                        f.N_BOLETA,
                        f.D_FECHA_MEMB,
                        f.N_TOTAL_CUOTAS,
                        f.N_TOTAL_CUOTAS_PAGADAS,
                        f.N_MONTO_CUOTA,
                        f.C_SERIE,
                        f.N_FACTURA,
                        f.C_ESTADO
                FROM    BRIVINIX_MEMBRESIA_FACT_ELECT f, WMS_CLIENTES_PTS w
                WHERE   w.CEDULA = f.C_CEDULA
                AND     " + P_PARAMETRO + " = " + P_VALOR;
        }

        public static string ObtenerTramas(string pNDOCUMENTO)
        {
            // Normalized once and inserted twice, so both FE_F_TRAMA calls get the same document
            // number; the query returns a single row from DUAL with five columns.
            pNDOCUMENTO = Numero(pNDOCUMENTO);
            return "SELECT FE_PQ_DATOS_TRAMAS.FE_F_TRAMA(" + pNDOCUMENTO + ", 'TCTL') CTL, FE_PQ_DATOS_TRAMAS.FE_F_TRAMA(" + pNDOCUMENTO + ", 'TDFE') TRAMA, CG_F_PARAMETER_VALUE('USFE') USUARIO,CG_F_PARAMETER_VALUE('PAFE') PASSWORD, CG_F_PARAMETER_VALUE('CJFE') CED FROM DUAL";
        }
        public static string GetValueCGParameter(string pPARAMETER)
        {
            // The parameter name is escaped and quoted, and the query returns the VALUE column of
            // each matching row.
            return "SELECT c.VALUE FROM CG_PARAMETERS c WHERE c.PARAMETER = '" + Escapar(pPARAMETER) + "'";
        }
    }
}
