// Stand-in for SQL Server Compact (System.Data.SqlServerCe), which has no build for this platform.
// Only the members that TERMETH calls, handing the work on to SQLite through Mono.Data.Sqlite.
// Like SQL Server Compact it refuses to open a missing file, reports a duplicate key as
// NativeError 25016 and accepts DELETE without FROM.
using System;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeException : Exception
    {
        public SqlCeException(string message, int nativeError, Exception inner) : base(message, inner)
        {
            NativeError = nativeError;
        }

        public int NativeError { get; private set; }

        internal static SqlCeException From(SqliteException e)
        {
            // Any SQLite constraint failure becomes 25016 here, not only a duplicate key, and
            // every other error keeps its SQLite result code as NativeError, whereas SQL Server
            // Compact reports its own native error numbers.
            return new SqlCeException(e.Message, e.ErrorCode == SQLiteErrorCode.Constraint ? 25016 : (int)e.ErrorCode, e);
        }
    }

    public class SqlCeConnection : IDisposable
    {
        internal readonly SqliteConnection Inner;
        private readonly string file;

        public SqlCeConnection(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            // Only Data Source is taken from the connection string; any other key, such as
            // Password, is ignored here, while SQL Server Compact applies it.
            file = Convert.ToString(builder["Data Source"]);
            Inner = new SqliteConnection("Data Source=" + file);
        }

        public void Open()
        {
            if (!File.Exists(file))
                throw new SqlCeException("The database file cannot be found: " + file, 25046, null);
            Inner.Open();
        }

        public void Close()
        {
            Inner.Close();
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }

    public class SqlCeCommand : IDisposable
    {
        private static readonly Regex DeleteWithoutFrom = new Regex(@"^\s*DELETE\s+(?!FROM\b)", RegexOptions.IgnoreCase);
        private readonly SqliteCommand inner;

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            inner = new SqliteCommand(DeleteWithoutFrom.Replace(commandText, "DELETE FROM "), connection.Inner);
        }

        public SqlCeParameterCollection Parameters
        {
            get { return new SqlCeParameterCollection(inner.Parameters); }
        }

        public int ExecuteNonQuery()
        {
            try { return inner.ExecuteNonQuery(); }
            catch (SqliteException e) { throw SqlCeException.From(e); }
        }

        public SqlCeDataReader ExecuteReader()
        {
            try { return new SqlCeDataReader(inner.ExecuteReader()); }
            catch (SqliteException e) { throw SqlCeException.From(e); }
        }

        public void Dispose()
        {
            inner.Dispose();
        }
    }

    public class SqlCeParameterCollection
    {
        private readonly SqliteParameterCollection inner;

        internal SqlCeParameterCollection(SqliteParameterCollection parameters)
        {
            inner = parameters;
        }

        public void AddWithValue(string parameterName, object value)
        {
            inner.AddWithValue(parameterName, value);
        }
    }

    public class SqlCeDataReader
    {
        private readonly SqliteDataReader inner;

        internal SqlCeDataReader(SqliteDataReader reader)
        {
            inner = reader;
        }

        public bool Read()
        {
            return inner.Read();
        }

        public void Close()
        {
            inner.Close();
        }

        public object this[int ordinal]
        {
            get
            {
                // SQL Server Compact stores '' in a numeric or bit column as 0, so it reads back as 0.
                object value = inner[ordinal];
                Type type = inner.GetFieldType(ordinal);
                if (type.IsPrimitive && "".Equals(value))
                    return Convert.ChangeType(0, type);
                return value;
            }
        }
    }
}
