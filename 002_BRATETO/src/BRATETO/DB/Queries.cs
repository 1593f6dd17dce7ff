using System;

namespace BRATETO.DB
{
    public class Queries
    {
        public static string UpdateChargeState(string chargecode)
        {
            var query = "";
            return query;
        }

        /// <summary>
        /// Consultar parametro de CG_PARAMETERS
        /// </summary>
        /// <param name="pPARAMETER">Parametro</param>
        public static string GetValueCGParameter(string pPARAMETER)
        {
            // Doubling single quotes keeps the value inside the SQL literal. With a null
            // parameter, the query compares against an empty literal.
            return $"SELECT c.VALUE FROM CG_PARAMETERS c WHERE c.PARAMETER = '{pPARAMETER?.Replace("'", "''")}'";
        }

        /// <summary>
        /// Consultar ID de transacción en Zunify por código de encargo
        /// </summary>
        /// <param name="chargeCode">Código del encargo</param>
        /// <returns>ID de la transacción en Zunify</returns>
        public static string GetZunifyTranIdByChargeCode(string chargeCode)
        {
            // The quotes are escaped the same way as in GetValueCGParameter. The result is SQL
            // text for EjecutarSelecResultadoUnico-style callers.
            return $"SELECT c.C_TRANSACTIONID FROM ZUN_ZUNIFY_WHREGISTER c WHERE c.C_CHARCHECODE = '{chargeCode?.Replace("'", "''")}'";
        }
    }
}
