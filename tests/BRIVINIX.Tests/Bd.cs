/*
 * Opens a fresh connection for each call to the local test database and runs one statement. The
 * password comes from BRATETO_DB_PASSWORD. It returns the statement's first value.
 */
using MySqlConnector;

namespace BRIVINIX.Tests
{
    // Reads and writes the test database directly, with values as parameters.
    static class Bd
    {
        public static object Valor(string sql, params object[] valores)
        {
            using (var conn = new MySqlConnection("Server=127.0.0.1;Port=1521;Database=POS;User ID=BRATETO;Password="
                + System.Environment.GetEnvironmentVariable("BRATETO_DB_PASSWORD")))
            {
                conn.Open();
                // The SET returns no result set, so ExecuteScalar gives the first column of the
                // query's first row. Value i binds as @p{i}, so Valor("... @p0", 7) binds 7.
                var cmd = new MySqlCommand("SET SESSION sql_mode = 'ORACLE'; " + sql, conn);
                for (int i = 0; i < valores.Length; i++) cmd.Parameters.AddWithValue("@p" + i, valores[i]);
                return cmd.ExecuteScalar();
            }
        }
    }
}
