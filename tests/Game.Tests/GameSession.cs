/*
 * The tests' harness: a fresh game for each session, as a fresh process would give it. The game
 * and the stand-ins keep static state (singletons, GlobalVarMgr, DBMgr's open connection, the
 * engine's loop), so Player.dll, Game.dll and Stubs.dll are loaded into a new collectible
 * AssemblyLoadContext per session; the libraries (SQLite, LitJson, System.*) are shared. Each
 * session has its own persistent-data folder (a fresh temporary one, or the one it restarts on)
 * and drives the player's Session by reflection, as a user typing commands would. Sessions
 * share nothing, so tests may run in parallel.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

public sealed class GameSession : IDisposable
{
    /* The run's mission tips' tap that begins a level's run, its menu button, and its HUD's top
       panel shown. */
    public const string MissionTips = "click Canvas/GameUI/Game/NodeMissionTips/Mask";
    public const string Menu = "click Canvas/GameUI/Game/TopPanel/ButtonMenu";
    public const string Hud = "show Canvas/GameUI/Game/TopPanel";

    private static readonly string[] Own = { "Player", "Game", "Stubs" };

    private readonly AssemblyLoadContext context;
    private readonly object session;
    private readonly MethodInfo boot;
    private readonly MethodInfo execute;
    private readonly StringWriter output = new StringWriter();
    private bool booted;
    private bool ownsFolder = true;

    /* A new game on a fresh temporary persistent-data folder (a first launch), or on the given one. */
    public GameSession(string dataPath = null)
    {
        DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        context = new OwnContext();
        Type type = context.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Player.dll")).GetType("Session", true);
        session = Activator.CreateInstance(type, DataPath, (TextWriter)output);
        boot = type.GetMethod("Boot");
        execute = type.GetMethod("Execute");
    }

    public string DataPath { get; }

    /* Boots scene Loading and runs until the first page shows (at most maxSeconds); its output. */
    public string Boot(float maxSeconds = 60f)
    {
        booted = true;
        return Capture(() => boot.Invoke(session, new object[] { maxSeconds }));
    }

    /* Runs the commands (booting first if not yet booted), stopping after quit; their output. */
    public string Run(params string[] lines)
    {
        if (!booted)
        {
            Boot();
        }
        return Capture(() =>
        {
            foreach (string line in lines)
            {
                if (!(bool)execute.Invoke(session, new object[] { line }))
                {
                    break;
                }
            }
        });
    }

    /* A new game on this session's folder, as the next start of the app; it takes the folder over. */
    public GameSession Restart()
    {
        ownsFolder = false;
        return new GameSession(DataPath);
    }

    /* What the phone would send to the game (as UnitySendMessage does): calls the method of that
       name, with the text, on the components of the active object with that name; then the loop
       settles. Only tests send it (e.g. "2000", a paid purchase, to PayManage's CallBack). */
    public string SendMessage(string objectName, string method, string value)
    {
        Assembly stubs = context.LoadFromAssemblyName(new AssemblyName("Stubs"));
        Type gameObject = stubs.GetType("UnityEngine.GameObject", true);
        object target = gameObject.GetMethod("Find").Invoke(null, new object[] { objectName });
        Array components = (Array)gameObject.GetMethod("GetComponents", Type.EmptyTypes).MakeGenericMethod(stubs.GetType("UnityEngine.Component", true)).Invoke(target, null);
        return Capture(() =>
        {
            foreach (object component in components)
            {
                MethodInfo m = component.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(string) }, null);
                if (m != null)
                {
                    m.Invoke(component, new object[] { value });
                }
            }
            execute.Invoke(session, new object[] { "wait 0" });
        });
    }

    /* Seeds the engine's Random (Random.InitState), for a test that needs the same draw each run. */
    public void InitRandom(int seed)
    {
        context.LoadFromAssemblyName(new AssemblyName("Stubs")).GetType("UnityEngine.Random", true).GetMethod("InitState").Invoke(null, new object[] { seed });
    }

    /* A cell of the saved user database: the column of the row with that Id, or of the only row. */
    public string UserCell(string table, string column, int? id = null)
    {
        using (SqliteConnection db = new SqliteConnection("Data Source=" + Path.Combine(DataPath, "UserData.db") + ";Mode=ReadOnly;Pooling=False"))
        {
            db.Open();
            SqliteCommand command = db.CreateCommand();
            command.CommandText = "SELECT \"" + column + "\" FROM \"" + table + "\"" + (id == null ? "" : " WHERE Id = $id");
            command.Parameters.AddWithValue("$id", id.ToString());
            return command.ExecuteScalar() as string;
        }
    }

    /* A returning player's save, before the first boot: sets a cell of the user database (the row
       with that Id, or every row), copying the shipped database into the folder first. */
    public void Seed(string table, string column, string value, int? id = null)
    {
        string db = Path.Combine(DataPath, "UserData.db");
        if (!File.Exists(db))
        {
            Directory.CreateDirectory(DataPath);
            File.Copy(Path.Combine(AssetsPath(), "StreamingAssets", "UserData.db"), db);
        }
        using (SqliteConnection connection = new SqliteConnection("Data Source=" + db + ";Pooling=False"))
        {
            connection.Open();
            SqliteCommand command = connection.CreateCommand();
            command.CommandText = "UPDATE \"" + table + "\" SET \"" + column + "\" = $value" + (id == null ? "" : " WHERE Id = $id");
            command.Parameters.AddWithValue("$value", value);
            command.Parameters.AddWithValue("$id", id.ToString());
            command.ExecuteNonQuery();
        }
    }

    /* A returning player's save: the guide over, played today, the first `passed` levels passed
       with `stars` stars. Tests seed what more they need with Seed. */
    public static GameSession Returning(int passed = 10, int stars = 3)
    {
        GameSession game = new GameSession();
        game.Seed("GameInfo", "IsGuideOver", "1");
        game.Seed("GameInfo", "IsFirstPlay", "False");
        game.Seed("GameInfo", "LastRefreshTime", DateTime.Now.Ticks.ToString());
        for (int level = 1; level <= passed; level++)
        {
            game.Seed("PublicInfoList", "AllLevelData", stars.ToString(), level);
        }
        return game;
    }

    /* The commands into a level through the main page's and the level page's fight buttons, its
       run begun on the mission tips' tap, then the given ones. */
    public static string[] Level(int level, params string[] then)
    {
        return new[] { "click Canvas/MainUI/Main/RightPanel/btngo", "call SelectLevel.ClickLevel " + level, "click Canvas/SelectLevelUI/SelectLevel/RightPanel/Bottom/ToGo", "wait 6", MissionTips }
            .Concat(then).ToArray();
    }

    /* The role's position, x and y, at each "show Player" in the output. */
    public static float[][] Positions(string output)
    {
        return Regex.Matches(output, @"Player: active\s+position = \(([-\d.]+), ([-\d.]+), [-\d.]+\)")
            .Select(m => new[] { float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture) })
            .ToArray();
    }

    /* The role's position as the last "show Player" printed it: x, y. */
    public static float[] Role(string output)
    {
        return Positions(output).Last();
    }

    /* A HUD value (the text at that path under the panel shown) as the last show printed it. */
    public static int Shown(string output, string path)
    {
        MatchCollection all = Regex.Matches(output, "  " + Regex.Escape(path) + @" = (\d+)");
        return int.Parse(all[all.Count - 1].Groups[1].Value);
    }

    /* A column of a table of the shipped game config database. */
    public static List<string> ConfigColumn(string table, string column)
    {
        List<string> values = new List<string>();
        using (SqliteConnection db = new SqliteConnection("Data Source=" + Path.Combine(AssetsPath(), "StreamingAssets", "gameConfig.db") + ";Mode=ReadOnly;Pooling=False"))
        {
            db.Open();
            SqliteCommand command = db.CreateCommand();
            command.CommandText = "SELECT \"" + column + "\" FROM \"" + table + "\"";
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    values.Add(reader.GetValue(0).ToString());
                }
            }
        }
        return values;
    }

    /* The repository's Assets folder (the shipped databases). */
    public static string AssetsPath()
    {
        string assets = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(assets, "Assets")))
        {
            assets = Path.GetDirectoryName(assets.TrimEnd(Path.DirectorySeparatorChar));
        }
        return Path.Combine(assets, "Assets");
    }

    public void Dispose()
    {
        context.Unload();
        if (ownsFolder && Directory.Exists(DataPath))
        {
            Directory.Delete(DataPath, true);
        }
    }

    private string Capture(Action action)
    {
        int start = output.GetStringBuilder().Length;
        action();
        return output.ToString().Substring(start);
    }

    /* Loads the game's own assemblies afresh; everything else comes from the default context. */
    private sealed class OwnContext : AssemblyLoadContext
    {
        public OwnContext() : base(true)
        {
        }

        protected override Assembly Load(AssemblyName name)
        {
            if (Array.IndexOf(Own, name.Name) < 0)
            {
                return null;
            }
            return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
        }
    }
}
