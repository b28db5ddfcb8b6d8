/*
 * Gives the game access to two SQLite databases, a config store and a user store, each wrapped in
 * an SQLiteHelper that Init opens on first use. Every public reader and writer calls Init first,
 * so callers need no setup step, and Close drops both connections so the next call reopens them.
 * Readers turn whole tables into lists or id-keyed dictionaries of rows that map column name to
 * text, or pull one column keyed by Id. Writers update single cells by Id or by a condition.
 * Inserts, deletes and SaveConfigValue go to the config store, while player values, PublicInfoList
 * and GameInfo live in the user store.
 */
using System.Collections.Generic;
using CustomET;
using Mono.Data.Sqlite;
using UnityEngine;

namespace SolbeTro
{
    public class DBMgr : Singleton<DBMgr>
    {
        /// <summary>
        /// Guards Init so each store is wrapped only once; Close sets it back to false.
        /// </summary>
        bool isOpen = false;

        #region Sql

        private SQLiteHelper SqlConfig;
        private SQLiteHelper SqlUser;

        /// <summary>
        /// Builds both helpers on the first call and does nothing on later calls while isOpen
        /// holds; after Close, the next call creates fresh helpers.
        /// </summary>
        public void Init()
        {
            if (!isOpen)
            {
                SqlConfig = new SQLiteHelper(ConstInfo.DBConfig);
                SqlUser = new SQLiteHelper(ConstInfo.DBUser);
                isOpen = true;
            }
        }

        public Dictionary<int, Dictionary<string, string>> GetConfigDic(string name)
        {
            // The field is passed by ref so GetTabDic sees the helper that its own Init call
            // assigns; passing it by value would capture null before the first Init.
            return GetTabDic(ref SqlConfig, name);
        }

        public Dictionary<int, Dictionary<string, string>> GetUserDic(string name)
        {
            return GetTabDic(ref SqlUser, name);
        }

        public List<Dictionary<string, string>> GetConfigList(string name)
        {
            return GetTabList(ref SqlConfig, name);
        }

        public List<Dictionary<string, string>> GetUserList(string name)
        {
            return GetTabList(ref SqlUser, name);
        }

        /// <summary>
        /// Reads every row of a table as a dictionary from column name to text, in reader order; an
        /// empty table gives an empty list.
        /// </summary>
        List<Dictionary<string, string>> GetTabList(ref SQLiteHelper sql, string name)
        {
            Init();

            List<Dictionary<string, string>> rs = new List<Dictionary<string, string>>();
            SqliteDataReader reader = sql.ReadFullTable(name);

            // Column names are taken once from the reader's schema and reused as keys for every
            // row.
            List<string> Key = new List<string>();
            int FieldCount = reader.FieldCount;
            for (int i = 0; i < FieldCount; i++)
            {
                Key.Add(reader.GetName(i));
            }
            while (reader.Read())
            {
                Dictionary<string, string> rsTemp = new Dictionary<string, string>();
                for (int i = 0; i < FieldCount; i++)
                {
                    rsTemp.Add(Key[i], reader.GetString(i));
                }
                rs.Add(rsTemp);
            }
            reader.Close();
            return rs;
        }

        /// <summary>
        /// Builds the same row shape as GetTabList, but keys each row by its first column parsed
        /// with ToInt, e.g. a row with Id "7" lands under key 7. Dictionary.Add throws on a
        /// repeated first-column value, so that column must be unique.
        /// </summary>
        Dictionary<int, Dictionary<string, string>> GetTabDic(ref SQLiteHelper sql, string name)
        {
            Init();

            Dictionary<int, Dictionary<string, string>> all = new Dictionary<int, Dictionary<string, string>>();

            SqliteDataReader reader = sql.ReadFullTable(name);

            List<string> Key = new List<string>();
            int FieldCount = reader.FieldCount;
            for (int i = 0; i < FieldCount; i++)
            {
                Key.Add(reader.GetName(i));
            }

            while (reader.Read())
            {
                Dictionary<string, string> rs = new Dictionary<string, string>();
                for (int i = 0; i < FieldCount; i++)
                {
                    rs.Add(Key[i], reader.GetString(i));
                }
                all.Add(reader.GetString(0).ToInt(), rs);
            }
            reader.Close();
            return all;
        }


        /// <summary>
        /// Maps Id to one column of a config table. Rows with an empty value are skipped, and a
        /// repeated Id keeps the last row read.
        /// </summary>
        public Dictionary<int, string> GetColumnDic(string tabName, string colName)
        {
            Init();

            SqliteDataReader reader = SqlConfig.ReadColumnTable(tabName, "Id", colName);
            Dictionary<int, string> dict = new Dictionary<int, string>();
            while (reader.Read())
            {
                if (!string.IsNullOrEmpty(reader.GetString(1)))
                {
                    dict[reader.GetString(0).ToInt()] = reader.GetString(1);
                }
            }
            reader.Close();
            return dict;
        }

        /// <summary>
        /// Works like GetColumnDic but reads the user store.
        /// </summary>
        public Dictionary<int, string> GetUserColumnDic(string tabName, string colName)
        {
            Init();

            SqliteDataReader reader = SqlUser.ReadColumnTable(tabName, "Id", colName);
            Dictionary<int, string> dict = new Dictionary<int, string>();
            while (reader.Read())
            {
                if (!string.IsNullOrEmpty(reader.GetString(1)))
                {
                    dict[reader.GetString(0).ToInt()] = reader.GetString(1);
                }
            }
            reader.Close();
            return dict;
        }

        #region Extend
        /// <summary>
        /// Writes to the config store, not the user store.
        /// </summary>
        public void InsertValues(string TabName, string[] Values)
        {
            Init();

            SqlConfig.InsertValues(TabName, Values);
        }

        public void DeleteValuesById(string TabName, int Id)
        {
            Init();

            SqlConfig.DeleteValuesAND(TabName, new string[] { "Id" }, new string[] { "=" }, new string[] { Id.ToString() });
        }

        /// <summary>
        /// Updates one cell in the user store for the row whose Id matches. The spaces around " Id"
        /// and " = " are part of the condition text handed to UpdateValues.
        /// </summary>
        public void SaveValue(string TabName, string colName, int id, string value)
        {
            Init();

            SqlUser.UpdateValues(TabName, new string[] { colName }, new string[] { value }, " Id", " = ", id.ToString());
        }
        /// <summary>
        /// Generalises SaveValue to any key column and operator, e.g. key "Level", cond "&gt;=" and
        /// condV 3 pass " Level", " &gt;= " and "3".
        /// </summary>
        public void SaveValueByCondition(string TabName, string colName, string key, string cond, int condV, string value)
        {
            Init();

            SqlUser.UpdateValues(TabName, new string[] { colName }, new string[] { value }, " " + key, " " + cond + " ", condV.ToString());
        }
        /// <summary>
        /// Works like SaveValue but writes to the config store.
        /// </summary>
        public void SaveConfigValue(string TabName, string colName, int id, string value)
        {
            Init();

            SqlConfig.UpdateValues(TabName, new string[] { colName }, new string[] { value }, " Id", " = ", id.ToString());
        }

        /// <summary>
        /// Uses the fixed PublicInfoList table in the user store, mapping Id to the chosen column
        /// and skipping empty values.
        /// </summary>
        public Dictionary<int, string> GetPublicInfoDict(string colName)
        {
            Init();

            SqliteDataReader reader = SqlUser.ReadColumnTable("PublicInfoList", "Id", colName);
            Dictionary<int, string> dict = new Dictionary<int, string>();
            while (reader.Read())
            {
                if (!string.IsNullOrEmpty(reader.GetString(1)))
                {
                    dict[reader.GetString(0).ToInt()] = reader.GetString(1);
                }
            }
            reader.Close();
            return dict;
        }

        /// <summary>
        /// Returns the non-empty values of one PublicInfoList column in reader order, without their
        /// Ids.
        /// </summary>
        public List<string> GetPublicInfo(string colName)
        {
            Init();
            SqliteDataReader reader = SqlUser.ReadColumnTable("PublicInfoList", colName);
            List<string> rs = new List<string>();
            while (reader.Read())
            {
                if (!string.IsNullOrEmpty(reader.GetString(0)))
                {
                    rs.Add(reader.GetString(0));
                }
            }
            reader.Close();
            return rs;
        }
        public void SavePublicInfo(string colName, int id, string value)
        {
            Init();

            SqlUser.UpdateValues("PublicInfoList", new string[] { colName }, new string[] { value }, " Id", " = ", id.ToString());
        }

        //改变gameInfo表
        public string GetGameInfo(string infoName)
        {
            // Reads the whole GameInfo table and uses its first row, so the table must hold at
            // least one row; GetUserList runs Init.
            Dictionary<string, string> dict = Instance.GetUserList("GameInfo")[0];
            return dict[infoName];
        }

        public void SaveGameInfo(string colName, string value)
        {
            Init();
            // Instead of an Id test, the condition pieces are the column name itself, NOT and
            // NULL.
            SqlUser.UpdateValues("GameInfo", new string[] { colName }, new string[] { value }, colName," NOT", " NULL");
        }
        #endregion
        #endregion
        /// <summary>
        /// Closes whichever helpers exist and clears isOpen, so any later read or write reopens
        /// both stores through Init.
        /// </summary>
        public void Close()
        {
            if (SqlConfig != null) SqlConfig.CloseConnection();
            if (SqlUser != null) SqlUser.CloseConnection();
            isOpen = false;
        }
    }
}
