/*
 * Stands in for Mono.Data.Sqlite as thin wrappers over Microsoft.Data.Sqlite. SqliteConnection
 * takes a connection string such as "data source=<path>". SqliteCommand holds CommandText and
 * named Parameters and runs them with ExecuteReader or ExecuteNonQuery. SqliteDataReader reads
 * rows, and GetString gives every stored value as text.
 */
using System;
using Ms = Microsoft.Data.Sqlite;

namespace Mono.Data.Sqlite
{
    public class SqliteConnection : IDisposable
    {
        internal readonly Ms.SqliteConnection inner;

        public SqliteConnection(string connectionString)
        {
            inner = new Ms.SqliteConnection(connectionString);
        }

        public void Open()
        {
            inner.Open();
        }

        public void Close()
        {
            inner.Close();
        }

        public SqliteCommand CreateCommand()
        {
            return new SqliteCommand(inner.CreateCommand());
        }

        public void Dispose()
        {
            inner.Dispose();
        }
    }

    public class SqliteCommand : IDisposable
    {
        private readonly Ms.SqliteCommand inner;

        /// <summary>
        /// Unlike Mono.Data.Sqlite, whose commands can also be built with public constructors, a
        /// command here comes only from SqliteConnection.CreateCommand.
        /// </summary>
        internal SqliteCommand(Ms.SqliteCommand inner)
        {
            this.inner = inner;
            Parameters = new SqliteParameterCollection(inner.Parameters);
        }

        public string CommandText
        {
            get { return inner.CommandText; }
            set { inner.CommandText = value; }
        }

        public SqliteParameterCollection Parameters { get; private set; }

        public SqliteDataReader ExecuteReader()
        {
            return new SqliteDataReader(inner.ExecuteReader());
        }

        public int ExecuteNonQuery()
        {
            return inner.ExecuteNonQuery();
        }

        public void Dispose()
        {
            inner.Dispose();
        }
    }

    public class SqliteParameterCollection
    {
        private readonly Ms.SqliteParameterCollection inner;

        internal SqliteParameterCollection(Ms.SqliteParameterCollection inner)
        {
            this.inner = inner;
        }

        /// <summary>
        /// This returns nothing, while the Mono.Data.Sqlite method returns the parameter it adds.
        /// </summary>
        public void AddWithValue(string parameterName, object value)
        {
            inner.AddWithValue(parameterName, value ?? DBNull.Value);
        }
    }

    /// <summary>
    /// Unlike the Mono.Data.Sqlite reader, which is a DbDataReader and so IDisposable, this one
    /// cannot sit in a using statement; only Close releases it.
    /// </summary>
    public class SqliteDataReader
    {
        private readonly Ms.SqliteDataReader inner;

        internal SqliteDataReader(Ms.SqliteDataReader inner)
        {
            this.inner = inner;
        }

        public int FieldCount
        {
            get { return inner.FieldCount; }
        }

        public bool Read()
        {
            return inner.Read();
        }

        public string GetName(int i)
        {
            return inner.GetName(i);
        }

        public string GetString(int i)
        {
            return inner.GetString(i);
        }

        public void Close()
        {
            inner.Close();
        }
    }
}
