/*
 * Holds file names and paths for the SQLite databases and the Excel source folders, with
 * connection strings built from Unity's application paths.
 */
using UnityEngine;

namespace SolbeTro
{
    public class ConstInfo
    {
        public const string GiftPack = "GiftPack";

        public static string DBBasePath
        {
            get
            {
                // A jar:file URI into the assets folder inside the archive at
                // Application.dataPath.
                return string.Format("jar:file://{0}!/assets/", Application.dataPath);
            }
        }

        public static string DBCopyPath
        {
            get
            {
                return string.Format("{0}/", Application.persistentDataPath);
            }
        }

        public static string DBConfig = "gameConfig.db";
        public static string DBUser = "UserData.db";

        /// <summary>
        /// These static initializers run once on first use, giving connection strings for the
        /// shipped copies in streaming assets and the writable copies in persistent data.
        /// </summary>
        public static string BaseConfigDB = string.Format("data source={0}/{1}", Application.streamingAssetsPath, DBConfig);
        public static string BaseUserDB = string.Format("data source={0}/{1}", Application.streamingAssetsPath, DBUser);
        public static string LocalConfigDB = string.Format("data source={0}/{1}", Application.persistentDataPath, DBConfig);
        public static string LocalUserDB = string.Format("data source={0}/{1}", Application.persistentDataPath, DBUser);

        public static string ExcelPathConfig = "Assets/Excel/Config/";
        public static string ExcelPathUser = "Assets/Excel/User/";
    }
}
