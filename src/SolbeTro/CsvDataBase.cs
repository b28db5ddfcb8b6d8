/*
 * Base class for CSV-backed lookup tables loaded from Resources. Each subclass's constructor calls
 * InitData, and the lazy Instance creates that subclass on first access. InitData flattens the CSV
 * into a Hashtable keyed "Column_Id", and GetProperty reads it back, returning an empty string for
 * a missing cell.
 */
using System.Collections;
using UnityEngine;

namespace SolbeTro
{
    public class CsvDataBase<T> where T : new()
    {
        private static T instance;

        /// <summary>
        /// The first access creates the instance, which runs the subclass constructor and so loads
        /// its CSV.
        /// </summary>
        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new T();
                }
                return instance;
            }
        }

        protected Hashtable DataTable;
        private int DataRow;

        /// <summary>
        /// Rows are split on carriage returns and cells on commas. With CRLF files every later row
        /// starts with "\n", which is why a first cell of "\n" marks a blank row and why the key is
        /// trimmed. Example: header "Id,Content" and row "\n3,a" store "Content_3" → "a". A
        /// repeated key makes Hashtable.Add throw, and a row shorter than the header throws on
        /// indexing.
        /// </summary>
        protected void InitData(string fileName)
        {
            DataTable = new Hashtable();
            TextAsset fileData = Resources.Load(fileName, typeof(TextAsset)) as TextAsset;
            string[] strs = fileData.text.Split('\r');
            string[][] map = new string[strs.Length][];
            for (int i = 0; i < strs.Length; i++)
            {
                map[i] = strs[i].Split(',');
            }
            int row = map.Length;
            int col = map[0].Length;
            //本csv数据表的行数
            DataRow = row - 1;
            for (int i = 1; i < row; i++)
            {
                // Blank rows are not stored and they lower DataRow, so DataRow counts only data
                // rows.
                if (map[i][0] == "\n" || map[i][0] == string.Empty)
                {
                    --DataRow;
                }
                else
                {
                    string key = map[i][0].Trim();
                    for (int j = 1; j < col; j++)
                    {
                        DataTable.Add(map[0][j] + "_" + key, map[i][j]);
                    }
                }
            }

        }

        public int GetDataRow()
        {
            return DataRow;
        }

        protected virtual string GetProperty(string name, int id)
        {
            return GetProperty(name, id.ToString());
        }

        protected virtual string GetProperty(string name, string id)
        {
            string key = name + "_" + id;
            if (DataTable.ContainsKey(key))
            {
                return DataTable[key].ToString();
            }
            return string.Empty;
        }

        public void JustInit()
        {
        }
    }
}
