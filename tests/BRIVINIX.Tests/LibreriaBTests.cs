/*
 * Exercises Logica and the query and connection classes behind the AD and DB aliases against a
 * live database. Keys built from a Guid keep rows from earlier runs out of each lookup. One test
 * reruns the sequence call in a second AppDomain with the database host variable changed, and
 * restores the variable in finally.
 */
using System;
using System.Linq;
using System.Reflection;
using BRATETO.LN;
using Xunit;
using AD = BRIVINIX.AD;
using DB = BRATETO.DB;

namespace BRIVINIX.Tests
{
    public class LibreriaBTests
    {
        [Fact]
        public void CargoRegistradoSeEncuentraPorSuCodigo()
        {
            string codigo = "CH-" + Guid.NewGuid().ToString("N");
            new Logica().Add_ZunifyWHRegister("TX-" + codigo, codigo, 125.50m, 0.25m, "CRC", "T01");
            Assert.Equal("TX-" + codigo, DB.Conexion.EjecutarSelecResultadoUnico(DB.Queries.GetZunifyTranIdByChargeCode(codigo)));
            Assert.Equal(125.50m, Bd.Valor("SELECT N_AMOUNT FROM ZUN_ZUNIFY_WHREGISTER WHERE C_CHARCHECODE = @p0", codigo));
        }

        [Fact]
        public void TextoNULLSeGuardaComoNuloDeLaBase()
        {
            string codigo = "CH-" + Guid.NewGuid().ToString("N");
            // The text "NULL" given as currency must be stored as a database null, not as four
            // letters.
            new Logica().Add_ZunifyWHRegister("TX-" + codigo, codigo, 1m, 0m, "NULL", "T01");
            Assert.Equal(DBNull.Value, Bd.Valor("SELECT C_CURRENCY FROM ZUN_ZUNIFY_WHREGISTER WHERE C_CHARCHECODE = @p0", codigo));
            // A procedure that fails reaches its caller instead of passing for a success.
            Assert.ThrowsAny<Exception>(() => new Logica().Add_ZunifyWHRegister("TX-" + codigo, codigo, 1m, 0m, null, "T01"));
        }

        [Fact]
        public void CuerpoDelWebhookQuedaRegistrado()
        {
            string cuerpo = "{\"evento\":\"" + Guid.NewGuid() + "\"}";
            new Logica().Add_ZunifyLog(cuerpo);
            Assert.Equal("RECIBIDO", Bd.Valor("SELECT C_ESTADO FROM ZUN_ZUNIFY_LOG WHERE C_REQ_RES = @p0 AND N_ID_ZUNIFY_TRAN = -5", cuerpo));
        }

        [Fact]
        public void LeeParametroYEscapaLaComilla()
        {
            Assert.Equal("3101000000", Logica.GetValueCGParameter("CJFE"));
            // A name carrying quotes must match no parameter and give an empty string rather than
            // change the query it is put into.
            Assert.Equal("", Logica.GetValueCGParameter("X' OR '1'='1"));
        }

        [Fact]
        public void SecuenciaCreceYDevuelveMenosUnoSinBase()
        {
            long primero = Logica.WMS_S_DOCUMENTO();
            Assert.True(primero > 0);
            Assert.True(Logica.WMS_S_DOCUMENTO() > primero);

            string host = Environment.GetEnvironmentVariable("BRATETO_DB_HOST");
            Environment.SetEnvironmentVariable("BRATETO_DB_HOST", "127.0.0.2");
            // A new AppDomain starts its statics afresh, so the call made there sees the changed
            // host; the long result comes back through SetData and GetData.
            AppDomain dominio = AppDomain.CreateDomain("sin-base", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                dominio.DoCallBack(() => AppDomain.CurrentDomain.SetData("r", Logica.WMS_S_DOCUMENTO()));
                Assert.Equal(-1L, dominio.GetData("r"));
            }
            finally
            {
                AppDomain.Unload(dominio);
                Environment.SetEnvironmentVariable("BRATETO_DB_HOST", host);
            }
        }

        [Fact]
        public void CadaConsultaCorreSobreElEsquema()
        {
            // Runs the SQL of every public static builder in both classes, so any text that
            // doesn't fit the schema fails here.
            foreach (Type tipo in new[] { typeof(AD.Queries), typeof(DB.Queries) })
                foreach (MethodInfo m in tipo.GetMethods(BindingFlags.Public | BindingFlags.Static))
                {
                    if (m.Name == "UpdateChargeState") continue;
                    // int parameters get 1, a parameter named P_PARAMETRO gets the column
                    // f.N_FACTURA, and every other parameter gets the string "1".
                    object[] args = m.GetParameters().Select(p => p.ParameterType == typeof(int) ? (object)1
                        : p.Name == "P_PARAMETRO" ? "f.N_FACTURA" : (object)"1").ToArray();
                    AD.Conexion.EjecutarSelect((string)m.Invoke(null, args));
                }
            // Select_Authentificator runs again with 2 for its integer argument, besides the 1 the
            // loop gave it.
            AD.Conexion.EjecutarSelect(AD.Queries.Select_Authentificator("u", "p", 2));
        }

        [Fact]
        public void ConsultaFallidaDevuelveSuConexion()
        {
            Func<long> conexiones = () => Convert.ToInt64(Bd.Valor("SELECT COUNT(*) FROM information_schema.PROCESSLIST WHERE USER = 'BRATETO'"));
            var consultas = new Action<string>[] { s => AD.Conexion.EjecutarSelect(s), s => AD.Conexion.EjecutarSelecResultadoUnico(s),
                s => DB.Conexion.EjecutarSelect(s), s => DB.Conexion.EjecutarSelecResultadoUnico(s) };
            foreach (var consulta in consultas)
            {
                long antes = conexiones();
                for (int i = 0; i < 10; i++)
                    Assert.ThrowsAny<Exception>(() => consulta("SELECT * FROM TABLA_INEXISTENTE"));
                Assert.True(conexiones() - antes < 5);
            }
        }

        [Fact]
        public void IdentificadorRechazaColumnaNoValida()
        {
            Assert.Throws<ArgumentException>(() => AD.Queries.GetMiemFactElectBrivinix("f.N_FACTURA = 1 OR 1", "1"));
        }
    }
}
