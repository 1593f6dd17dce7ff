/*
 * Takes the charge code from the first argument, or builds one from the clock ticks. It passes the
 * code to Add_ZunifyWHRegister and Add_ZunifyLog, then queries the code back through two
 * connection classes. It also prints two further Logica lookups.
 */
using System;
using BRATETO.LN;
using DB = BRATETO.DB;

// Records a webhook charge and its body with library B, then reads them back.
string codigo = args.Length > 0 ? args[0] : "CH-" + DateTime.Now.Ticks;
var logica = new Logica();
logica.Add_ZunifyWHRegister("TX-" + codigo, codigo, 15000m, 0m, "CRC", "CAJA1");
logica.Add_ZunifyLog("{\"charge\":\"" + codigo + "\"}");
Console.WriteLine("Transaccion de " + codigo + ": " + DB.Conexion.EjecutarSelecResultadoUnico(DB.Queries.GetZunifyTranIdByChargeCode(codigo)));
Console.WriteLine("Servicio FE (URLF): " + Logica.GetValueCGParameter("URLF"));
Console.WriteLine("Siguiente documento: " + Logica.WMS_S_DOCUMENTO());
Console.WriteLine("Ultimo cuerpo registrado: " + BRIVINIX.AD.Conexion.EjecutarSelecResultadoUnico(
    "SELECT C_REQ_RES FROM ZUN_ZUNIFY_LOG WHERE N_ID_ZUNIFY_TRAN = -5 ORDER BY D_FECHA DESC LIMIT 1"));
