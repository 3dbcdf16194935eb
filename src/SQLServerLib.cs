/*
 * Runs SQL text against SQL Server, by default over gbConnectionString. A reader keeps its
 * connection open until the reader is closed. A single-value query either opens and closes its own
 * connection or uses one the caller supplies.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Ralratix.AcctAddIn
{
    class SQLServerLib
    {
        /// <summary>
        /// Used by each overload that takes no connection, so it must be set before those are
        /// called.
        /// </summary>
        public static string gbConnectionString = "";

        public static SqlConnection GetDBConnection(string ConnectionString)
        {
            return new SqlConnection(ConnectionString);
        }

        public static SqlDataReader GetSQLDataReader(string SqlStr)
        {
            return GetSQLDataReader(SqlStr, GetDBConnection(gbConnectionString));
        }

        /// <summary>
        /// Closing the reader closes its connection.
        /// </summary>
        public static SqlDataReader GetSQLDataReader(string SqlStr, SqlConnection Conn)
        {
            // Opens the connection only when it isn't open yet, so a connection the caller already
            // opened is reused.
            if (Conn.State != ConnectionState.Open)
                Conn.Open();

            SqlCommand cmd = new SqlCommand(SqlStr, Conn);
            try
            {
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                // A failed command leaves no reader to close the connection, so it is closed here
                // before the rethrow.
                Conn.Close();
                throw;
            }
        }

        public static string GetSingleValueFromDB(string SqlStr)
        {
            SqlConnection conn = GetDBConnection(gbConnectionString);
            try
            {
                conn.Open();
                return GetSingleValueFromDB(conn, SqlStr);
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// The first column of the first row, "" when there is none.
        /// </summary>
        public static string GetSingleValueFromDB(SqlConnection Conn, string SqlStr)
        {
            SqlCommand cmd = new SqlCommand(SqlStr, Conn);
            return Field2Str(cmd.ExecuteScalar());
        }

        public static string Field2Str(object Fd)
        {
            // Null, which ExecuteScalar gives when there are no rows, and DBNull, which it gives
            // for a NULL column, both become "".
            if (Fd == null || Fd == DBNull.Value)
                return "";
            return Fd.ToString();
        }
    }
}
