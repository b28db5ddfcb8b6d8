/*
 * One open connection to a SQLite file of the game. The writable copy lives in persistent data;
 * when it is absent, the shipped file of the same name in streaming assets is copied there first.
 * Reads hand back the open reader for the caller to read through; writes run at once. Table and
 * column names and the operator pieces go into the statement text, every value is a parameter.
 */
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine;

namespace CustomET
{
    public class SQLiteHelper
    {
        private SqliteConnection dbConnection;

        /// <summary>
        /// dbName is a file name such as "UserData.db", not a path.
        /// </summary>
        public SQLiteHelper(string dbName)
        {
            string localPath = string.Format("{0}/{1}", Application.persistentDataPath, dbName);
            if (!File.Exists(localPath))
            {
                File.Copy(string.Format("{0}/{1}", Application.streamingAssetsPath, dbName), localPath);
            }
            dbConnection = new SqliteConnection("data source=" + localPath);
            dbConnection.Open();
        }

        public void CloseConnection()
        {
            if (dbConnection != null)
            {
                dbConnection.Close();
                dbConnection.Dispose();
                dbConnection = null;
            }
        }

        public SqliteDataReader ReadFullTable(string tableName)
        {
            return ExecuteQuery("SELECT * FROM " + tableName, new string[0]);
        }

        /// <summary>
        /// Reads the named columns in the order given, e.g. ("PublicInfoList", "Id", "RoleLevel").
        /// </summary>
        public SqliteDataReader ReadColumnTable(string tableName, params string[] colNames)
        {
            return ExecuteQuery("SELECT " + string.Join(", ", colNames) + " FROM " + tableName, new string[0]);
        }

        /// <summary>
        /// Sets colNames[i] to colValues[i] in the rows where key, operation and value hold. The
        /// pieces are joined as given, so " Id", " = " and "5" test Id = 5. A value that is the
        /// word NULL stays the keyword, so "Power", " NOT" and " NULL" test Power NOT NULL.
        /// </summary>
        public void UpdateValues(string tableName, string[] colNames, string[] colValues, string key, string operation, string value)
        {
            List<string> values = new List<string>(colValues);
            string sql = "UPDATE " + tableName + " SET ";
            for (int i = 0; i < colNames.Length; i++)
            {
                sql += (i > 0 ? ", " : string.Empty) + colNames[i] + " = @p" + i;
            }
            sql += " WHERE " + key + operation;
            if (value.Trim().ToUpperInvariant() == "NULL")
            {
                sql += " NULL";
            }
            else
            {
                sql += " @p" + values.Count;
                values.Add(value);
            }
            ExecuteNonQuery(sql, values.ToArray());
        }

        /// <summary>
        /// Adds one row whose cells take values in column order.
        /// </summary>
        public void InsertValues(string tableName, string[] values)
        {
            string sql = "INSERT INTO " + tableName + " VALUES (";
            for (int i = 0; i < values.Length; i++)
            {
                sql += (i > 0 ? ", " : string.Empty) + "@p" + i;
            }
            ExecuteNonQuery(sql + ")", values);
        }

        /// <summary>
        /// Deletes the rows where every colNames[i] operations[i] colValues[i] holds, e.g. "Id",
        /// "=" and "5".
        /// </summary>
        public void DeleteValuesAND(string tableName, string[] colNames, string[] operations, string[] colValues)
        {
            string sql = "DELETE FROM " + tableName + " WHERE ";
            for (int i = 0; i < colNames.Length; i++)
            {
                sql += (i > 0 ? " AND " : string.Empty) + colNames[i] + " " + operations[i] + " @p" + i;
            }
            ExecuteNonQuery(sql, colValues);
        }

        private SqliteCommand CreateCommand(string sql, string[] values)
        {
            SqliteCommand command = dbConnection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue("@p" + i, values[i]);
            }
            return command;
        }

        private SqliteDataReader ExecuteQuery(string sql, string[] values)
        {
            // The command stays with its reader, which the caller reads to the end.
            return CreateCommand(sql, values).ExecuteReader();
        }

        private void ExecuteNonQuery(string sql, string[] values)
        {
            SqliteCommand command = CreateCommand(sql, values);
            command.ExecuteNonQuery();
            command.Dispose();
        }
    }
}
