// Stand-in for Oracle.ManagedDataAccess.Client: only the members the data layer calls. Each call is handed
// on to MySqlConnector against MariaDB, every session in sql_mode=ORACLE.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace Oracle.ManagedDataAccess.Client
{
    public enum OracleDbType { Decimal, Int32, Int64, Varchar2 }

    public class OracleConnection : IDisposable
    {
        internal readonly MySqlConnection Inner;

        public OracleConnection(string connectionString)
        {
            // The timeout is fixed at five seconds here, whereas ODP.NET reads Connection Timeout
            // from the string and defaults to 15.
            var b = new MySqlConnectionStringBuilder
            {
                Server = Valor(connectionString, @"HOST\s*=\s*([^)\s]+)"),
                Port = uint.Parse(Valor(connectionString, @"PORT\s*=\s*(\d+)")),
                Database = Valor(connectionString, @"SERVICE_NAME\s*=\s*([^)\s]+)"),
                UserID = Valor(connectionString, @"User Id\s*=\s*([^;]*?)\s*;"),
                Password = Valor(connectionString, @"Password\s*=\s*([^;]*?)\s*;"),
                ConnectionTimeout = 5,
            };
            Inner = new MySqlConnection(b.ConnectionString);
        }

        private static string Valor(string texto, string patron)
        {
            return Regex.Match(texto, patron, RegexOptions.IgnoreCase).Groups[1].Value;
        }

        public void Open()
        {
            Inner.Open();
            using (var cmd = new MySqlCommand("SET SESSION sql_mode = 'ORACLE'", Inner)) cmd.ExecuteNonQuery();
        }

        public OracleCommand CreateCommand() { return new OracleCommand(null, this); }
        public void Close() { Inner.Close(); }
        public void Dispose() { Inner.Dispose(); }
    }

    public class OracleParameter
    {
        /// <summary>
        /// The type argument is ignored here; ODP.NET uses it to bind the value as that Oracle
        /// type.
        /// </summary>
        public OracleParameter(string parameterName, OracleDbType type, object obj, ParameterDirection direction)
        {
            ParameterName = parameterName;
            Value = obj;
            Direction = direction;
        }

        public string ParameterName { get; set; }
        public object Value { get; set; }
        public ParameterDirection Direction { get; set; }
    }

    public class OracleParameterCollection : List<OracleParameter> { }

    public class OracleCommand : IDisposable
    {
        private MySqlCommand ultimo;

        public OracleCommand() { }
        public OracleCommand(string cmdText, OracleConnection conn) { CommandText = cmdText; Connection = conn; }

        public OracleConnection Connection { get; set; }
        public string CommandText { get; set; }
        public CommandType CommandType { get; set; }
        public OracleParameterCollection Parameters { get; } = new OracleParameterCollection();

        private MySqlCommand Crear()
        {
            var cmd = ultimo = new MySqlCommand(CommandText, Connection.Inner) { CommandType = CommandType };
            // Values are matched by parameter name here, whereas ODP.NET binds by position unless
            // BindByName is set.
            foreach (var p in Parameters)
                cmd.Parameters.Add(new MySqlParameter(p.ParameterName, p.Value ?? DBNull.Value) { Direction = p.Direction });
            return cmd;
        }

        public OracleDataReader ExecuteReader()
        {
            var cmd = Crear();
            if (CommandType != CommandType.StoredProcedure)
                return new OracleDataReader(cmd.ExecuteReader());
            // A procedure's output parameters hold their values as soon as the reader is handed back.
            cmd.ExecuteNonQuery();
            for (int i = 0; i < Parameters.Count; i++)
                Parameters[i].Value = cmd.Parameters[i].Value;
            return new OracleDataReader(new DataTable().CreateDataReader());
        }

        public object ExecuteScalar() { return Crear().ExecuteScalar(); }
        public void Dispose() { ultimo?.Dispose(); }
    }

    public class OracleDataReader : IDisposable
    {
        private readonly DbDataReader inner;
        internal OracleDataReader(DbDataReader reader) { inner = reader; }

        public int FieldCount { get { return inner.FieldCount; } }
        public object this[int i] { get { return inner[i]; } }
        public bool Read() { return inner.Read(); }
        public DataTable GetSchemaTable() { return inner.GetSchemaTable(); }
        public void Dispose() { inner.Dispose(); }
    }
}
