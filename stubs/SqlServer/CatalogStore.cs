// Stands in for Microsoft SQL Server: one in-memory SQLite database per catalog, loaded from <dataFolder>/<catalog>.sql.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    internal sealed class CatalogStore : IDisposable
    {
        private readonly string dataFolder;
        private readonly Dictionary<string, Catalog> catalogs = new Dictionary<string, Catalog>(StringComparer.OrdinalIgnoreCase);

        public CatalogStore(string dataFolder)
        {
            this.dataFolder = dataFolder;
        }

        /// <summary>
        /// Returns the catalog's database, creating it on first use; throws with SQL Server's wording when it cannot.
        /// </summary>
        public Catalog Open(string name)
        {
            lock (catalogs)
            {
                Catalog catalog;
                if (catalogs.TryGetValue(name, out catalog))
                {
                    return catalog;
                }

                string script = FindScript(name);
                if (script == null)
                {
                    throw new InvalidOperationException("Cannot open database \"" + name + "\" requested by the login. The login failed.");
                }

                // Each catalog lives only in memory and is rebuilt from its script on first open,
                // so its changes are lost when the process ends, unlike SQL Server's databases on
                // disk.
                SqliteConnection connection = new SqliteConnection("Data Source=:memory:");
                try
                {
                    connection.Open();
                    using (SqliteCommand command = connection.CreateCommand())
                    {
                        command.CommandText = File.ReadAllText(script, Encoding.UTF8);
                        command.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    connection.Dispose();
                    throw new InvalidOperationException("Cannot open database \"" + name + "\" requested by the login: "
                        + Path.GetFileName(script) + ": " + Catalog.OneLine(ex.Message));
                }

                catalog = new Catalog(connection);
                catalogs.Add(name, catalog);
                return catalog;
            }
        }

        public void Dispose()
        {
            lock (catalogs)
            {
                foreach (Catalog catalog in catalogs.Values)
                {
                    catalog.Dispose();
                }
                catalogs.Clear();
            }
        }

        private string FindScript(string name)
        {
            if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || name.IndexOf('/') >= 0
                || name.IndexOf('\\') >= 0 || name.Trim('.').Length == 0)
            {
                return null;
            }
            string exact = Path.Combine(dataFolder, name + ".sql");
            if (File.Exists(exact))
            {
                return exact;
            }
            // Catalog names are case-insensitive in SQL Server.
            foreach (string file in Directory.GetFiles(dataFolder, "*.sql"))
            {
                if (string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase))
                {
                    return file;
                }
            }
            return null;
        }
    }

    internal sealed class Catalog : IDisposable
    {
        private readonly SqliteConnection connection;
        private readonly object gate = new object();

        public Catalog(SqliteConnection connection)
        {
            this.connection = connection;
        }

        public void Dispose()
        {
            lock (gate)
            {
                connection.Dispose();
            }
        }

        /// <summary>
        /// Runs one batch and returns its reply tokens: each result set, then DONE; or ERROR and DONE.
        /// </summary>
        public byte[] Execute(string sql)
        {
            string ungrouped = SqlRewriter.FindUngroupedColumn(sql);
            if (ungrouped != null)
            {
                TokenWriter refused = new TokenWriter();
                refused.Error(8120, 16, "Column '" + ungrouped + "' is invalid in the select list because it is not contained in "
                    + "either an aggregate function or the GROUP BY clause.");
                refused.Done(TokenWriter.DoneError, 0, 0);
                return refused.ToArray();
            }

            string rewritten = SqlRewriter.Rewrite(sql);
            List<ResultSet> results = new List<ResultSet>();
            int affected = -1;

            // One lock per catalog runs its batches one at a time, where SQL Server runs sessions
            // side by side.
            lock (gate)
            {
                try
                {
                    if (rewritten.Trim().Length > 0)
                    {
                        using (SqliteCommand command = connection.CreateCommand())
                        {
                            command.CommandText = rewritten;
                            using (SqliteDataReader reader = command.ExecuteReader())
                            {
                                do
                                {
                                    if (reader.FieldCount > 0)
                                    {
                                        results.Add(ReadResult(reader));
                                    }
                                }
                                while (reader.NextResult());
                                reader.Close();
                                // If any statement throws, the catch below discards the result
                                // sets already read, where SQL Server would have sent them before
                                // the error.
                                affected = reader.RecordsAffected;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any SQLite failure is reported as error 50000, severity 16, with SQLite's
                    // own text, not SQL Server's number and message for that failure.
                    TokenWriter error = new TokenWriter();
                    error.Error(50000, 16, OneLine(ex.Message));
                    error.Done(TokenWriter.DoneError, 0, 0);
                    return error.ToArray();
                }
            }

            TokenWriter reply = new TokenWriter();
            for (int i = 0; i < results.Count; i++)
            {
                ResultSet result = results[i];
                reply.ColumnMetadata(result.Names);
                foreach (string[] row in result.Rows)
                {
                    reply.Row(row);
                }
                bool last = i == results.Count - 1;
                reply.Done((ushort)(TokenWriter.DoneCount | (last ? 0 : TokenWriter.DoneMore)), TokenWriter.CmdSelect, result.Rows.Count);
            }
            // SQL Server sends a DONE for each statement of a batch; here a batch that returns no
            // rows, such as three UPDATEs, gets a single DONE.
            if (results.Count == 0)
            {
                // No result set: one DONE, with the count of changed rows when there is one.
                if (affected > 0)
                {
                    reply.Done(TokenWriter.DoneCount, 0, affected);
                }
                else
                {
                    reply.Done(TokenWriter.DoneFinal, 0, 0);
                }
            }
            return reply.ToArray();
        }

        internal static string OneLine(string message)
        {
            // Mono.Data.Sqlite puts the error class and the SQLite message on two lines.
            string[] lines = (message ?? "").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            return string.Join(": ", lines);
        }

        private static ResultSet ReadResult(SqliteDataReader reader)
        {
            ResultSet result = new ResultSet();
            for (int i = 0; i < reader.FieldCount; i++)
            {
                result.Names.Add(reader.GetName(i));
            }
            while (reader.Read())
            {
                string[] row = new string[reader.FieldCount];
                for (int i = 0; i < row.Length; i++)
                {
                    row[i] = ReadText(reader, i);
                }
                result.Rows.Add(row);
            }
            return result;
        }

        /// <summary>
        /// Reads a value as SQLite stores it (text, integer or real), ignoring the declared column type
        /// that Mono.Data.Sqlite would otherwise convert to (bit, datetime, int ...).
        /// </summary>
        private static string ReadText(SqliteDataReader reader, int i)
        {
            if (reader.IsDBNull(i))
            {
                return null;
            }
            try
            {
                return reader.GetString(i);
            }
            catch (InvalidCastException)
            {
            }
            try
            {
                return reader.GetInt64(i).ToString(CultureInfo.InvariantCulture);
            }
            catch (InvalidCastException)
            {
            }
            return FormatReal(reader.GetDouble(i));
        }

        /// <summary>
        /// Invariant text: 100.0 as "100", 12.5 as "12.5", at most 15 significant digits.
        /// </summary>
        internal static string FormatReal(double value)
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                return value.ToString(CultureInfo.InvariantCulture);
            }
            double magnitude = Math.Abs(value);
            if (magnitude < 1e15 && Math.Floor(value) == value)
            {
                return ((long)value).ToString(CultureInfo.InvariantCulture);
            }
            if (magnitude >= 1e-6 && magnitude < 1e15)
            {
                // Decimal conversion keeps 15 significant digits, so sums like 0.1 + 0.2 read "0.3".
                return ((decimal)value).ToString(CultureInfo.InvariantCulture);
            }
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        private sealed class ResultSet
        {
            public readonly List<string> Names = new List<string>();
            public readonly List<string[]> Rows = new List<string[]>();
        }
    }
}
